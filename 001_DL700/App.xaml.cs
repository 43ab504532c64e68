namespace LORRIRIA
{
    public partial class App : System.Windows.Application
    {
    }
}
