/*
 * Records whether to skip saving, save to the database or save to file.
 */
namespace LORRIRIA
{
    public enum SaveDecision
    {
        NoSave,
        SaveToDB,
        SaveToFile
    }
}
