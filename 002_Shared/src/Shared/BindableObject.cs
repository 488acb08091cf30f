using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Shared
{
    /// <summary>
    /// Base of the models: raises PropertyChanged and marks the object dirty on every raise, so a
    /// dialog can tell that something was edited.
    /// </summary>
    public class BindableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsDirty { get; set; }

        protected void RaisePropertyChanged([CallerMemberName] string name = null)
        {
            IsDirty = true;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Restores the defaults; models with defaults override it.
        /// </summary>
        public virtual void Reset()
        {
        }
    }
}
