namespace LORRIRIA.Reports.DSViewStates
{
    [System.Serializable]
    public class FdSterilizationSingleMathChannel : SterilizationSingleMathChannel
    {
        protected override void SetTitle()
        {
            this.Title = "FD";
        }

        protected override void InitializeSterilizationValues()
        {
            this.Tmin = 100;
            this.Tref = 250;
            this.Z = 46.4;
            this.trefSeconds = 60;
        }
    }
}
