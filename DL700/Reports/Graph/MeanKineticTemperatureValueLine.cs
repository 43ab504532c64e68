/*
 * Computes the mean kinetic temperature of one channel. Each sample is converted to kelvin, the
 * terms exp(-E/(R·T)) are averaged, and the mean is inverted and converted back to the channel's
 * unit. Changing ActivationEnergy or GasConstant raises a property notification and signals that
 * the calculated value changed, and both are saved in the serialized form.
 */
using System;
using VelleNix.Units;
using LORRIRIA.Properties;
using System.Linq;
using System;

namespace LORRIRIA.Reports.Graph
{
	[Serializable]
	public sealed class MeanKineticTemperatureValueLine : SingleChannelCalculatedValueLine
	{
		/// <summary>
		/// With these defaults the ratio ActivationEnergy / GasConstant is exactly 10000 K, which
		/// sets the scale of every exponent below.
		/// </summary>
		private double _ActivationEnergy = 83144.72d;
		private double _GasConstant = 8.314472d;

		public MeanKineticTemperatureValueLine()
			: base()
		{
		}

		private MeanKineticTemperatureValueLine(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
			// These read the keys written by GetObjectData. Because they assign through the
			// properties, values that differ from the defaults also raise notifications.
			ActivationEnergy = info.GetDouble("ActivationEnergy");
			GasConstant = info.GetDouble("GasConstant");
		}

		public override string Name
		{
			get
			{
				return StatisticsRes.MeanKineticTemperatureName;
			}
		}

		public override string Description
		{
			get
			{
				return StatisticsRes.MeanKineticTemperatureDesc;
			}
		}

		protected override string DefaultDisplayLabel
		{
			get
			{
				return LineManagementRes.MeanKineticTemperatureDefaultLabel;
			}
		}

		public double ActivationEnergy
		{
			get
			{
                return _ActivationEnergy;
			}
			set
			{
				if (value == _ActivationEnergy)
				{
					return;
				}
				_ActivationEnergy = value;
				OnPropertyChanged("ActivationEnergy");
				OnCalculationChanged();
			}
		}

		public double GasConstant
		{
			get
			{
				return _GasConstant;
			}
			set
			{
				if (value == _GasConstant)
				{
					return;
				}
				_GasConstant = value;
				OnPropertyChanged("GasConstant");
				OnCalculationChanged();
			}
		}

		protected override double GetCalculatedValue()
		{
			const UnitType TEMP = UnitType.Temperature;
			DSViewStates.ViewStateBase temperatureViewState = Channel.View;

			// A channel that is not a temperature yields NaN rather than a value in the wrong
			// unit.
			if (temperatureViewState.Unit.Type != TEMP)
			{
				return double.NaN;
			}

			double K;
			double N = 0;
			foreach (double T in temperatureViewState.Values.Select(a => a.Value))
			{ //convert temperature values to Kelvin for MKT calculation
				K = temperatureViewState.Unit.Convert(T, TemperatureK.Instance);
				N += Math.Exp(-ActivationEnergy / (GasConstant * K));
			}

			// Every term is a positive exponential, so N is zero only with no samples or full
			// underflow. The result is then 0 K converted to the channel unit, for example -273.15
			// in Celsius.
			if (N <= 0)
			{
				N = 0;
			}
			else
			{
				// Two samples at 293.15 K and 303.15 K with the defaults give a mean whose natural
				// log is about -33.40, so the result is 10000 / 33.40 ≈ 299.4 K.
				N = -(ActivationEnergy / GasConstant) / Math.Log((N / temperatureViewState.Values.Count), Math.E);
			}
			N = TemperatureK.Instance.Convert(N, temperatureViewState.Unit);

			return N;
		}

		protected override void UpdateCanBeVisible()
		{
			base.UpdateCanBeVisible();
			if (Channel != null)
			{
				// The line can be visible only when its channel is a temperature channel. With no
				// channel, only the base rule applies.
				CanBeVisible &= Channel.View.Unit.Type == UnitType.Temperature;
			}
		}

		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			base.GetObjectData(info, context);
			// The keys must match the ones read in the serialization constructor.
			info.AddValue("ActivationEnergy", ActivationEnergy);
			info.AddValue("GasConstant", GasConstant);
		}
	}
}
