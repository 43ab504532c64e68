namespace MTCommon
{
    public static class CommonEvents
    {
        // Its one caller (DefaultStatisticsManagementVM) hands it to ItemManagementVM as the list's
        // display member path: each list item is a ViewModelBase<Statistic>, shown by its statistic's name.
        public const string AddExcelStatConfigureToolEvent = "Item.Name";
    }
}
