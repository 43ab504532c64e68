namespace LORRIRIA
{
    /// <summary>A reading value of a report channel, boxed so views can bind to it and points can be found by reference.</summary>
    public class DBox : Box<double>
    {
        public DBox(double value)
        {
            // The initial reading is written straight to the inherited field.
            _value = value;
        }
    }
}
