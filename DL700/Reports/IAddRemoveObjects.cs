/*
 * Contract exposing add and remove commands plus the AddOnLoad setting.
 */
using ObdaLio.Helpers;
namespace LORRIRIA.Reports
{
    public interface IAddRemove
    {
        RelayCommand AddCommand { get; }
        RelayCommand RemoveCommand { get; }
        bool AddOnLoad { get; set; }
    }
}
