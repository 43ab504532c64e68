/*
 * Groups measurement units by physical kind, and each member carries a display label in a
 * System.ComponentModel Description attribute.
 */
using System.ComponentModel;

namespace PRIRONOR.Cloud.Common.DB.ModelDefs {
	public enum UnitTypeGroup {
		[Description("None")]
		None,

		[Description("CO2")]
		CO2,

		[Description("Current")]
		Current,

		[Description("Humidity")]
		Humidity,

		[Description("pH")]
		pH,

		/// <summary>
		/// The label differs from the member name here, so code that needs the display text must
		/// read the attribute, not ToString.
		/// </summary>
		[Description("Pressure (Absolute)")]
		AbsolutePressure,

		[Description("Pressure (Gauge)")]
		GaugePressure,

		[Description("Pulses")]
		Pulses,

		[Description("Shock")]
		Shock,

		[Description("State")]
		State,

		[Description("Temperature")]
		Temperature,

		[Description("Voltage")]
		Voltage,

		[Description("pHVoltage")]
		pHVoltage,

		[Description("Water Level")]
		WaterLevel,
	}
}
