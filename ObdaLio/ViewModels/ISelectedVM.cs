namespace ObdaLio.ViewModels
{
    /// <summary>
    /// A view model offering a selected item view model.
    /// </summary>
    public interface ISelectedVM<T>
    {
        /// <summary>
        /// Typed as the base view model, so any wrapper of T can be returned.
        /// </summary>
        ViewModelBase<T> SelectedItem { get; }
    }
}
