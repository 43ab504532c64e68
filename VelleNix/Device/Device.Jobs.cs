namespace VelleNix
{
    public static class PR140Extensions
    {
        /// <summary>Writes the PR140's linearisation (pressure) coefficients to the logger and checks them read back.</summary>
        public static void SaveMetaData(this PR140 device) => device.WriteLinearisationCoefficients(true);
    }
}
