namespace LORRIRIA.Reports
{
}
