using System.Threading.Tasks;

namespace BRINOLIA.ViewModels
{
    public abstract class BaseViewModel : ExtendedBindableObject
    {
        bool _isBusy = false;

        /// <summary>
        /// Raises a change notice on every set, even when the value is the same.
        /// </summary>
        public bool IsBusy { get { return _isBusy; } set { _isBusy = value; OnPropertyChanged(nameof(IsBusy)); } }

        /// <summary>
        /// This method can be overridden to add loading functionality
        /// </summary>
        public virtual Task LoadAsync()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// This method can be overridden to add unloading functionality
        /// Unloading is when the view has been removed or deatached 
        /// but not destroyed
        /// </summary>
        public virtual Task UnloadAsync()
        {
            return Task.CompletedTask;
        }
    }
}
