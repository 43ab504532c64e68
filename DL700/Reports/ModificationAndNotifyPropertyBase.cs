/*
 * Base class with a Modified flag that only subclasses can set; it calls OnPropertyChanged with a
 * fixed name only when the value changes.
 */
using MTCommon;

namespace LORRIRIA.Reports
{
	public abstract class ModificationAndNotifyPropertyBase : NotifyPropertyChangedBase, IReportModifications
	{
		private bool _modified;
		public bool Modified
		{
			get { return _modified; }
			protected set
			{
				if (_modified != value)
				{
					_modified = value;
					OnPropertyChanged(ch.A(274397017));
				}
			}
		}
	}
}
