namespace VelleNix.Definitions
{
    /// <summary>A carbon dioxide logger: its sensor is calibrated against fresh air (zero point) or nitrogen.</summary>
    public interface ICO2
    {
        void TriggerFreshAirCalibration();

        void TriggerNitrogenCalibration();
    }
}
