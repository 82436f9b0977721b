// Stands in for MvvmCross (ViewModels): the page-model base with its lifecycle hooks.
using System.Threading.Tasks;

namespace MvvmCross.ViewModels
{
    /// <summary>
    /// Page-model base. Navigation calls <see cref="Initialize"/> before the page is built; the page
    /// calls the View* hooks. They do nothing here.
    /// </summary>
    public abstract class MvxViewModel : MvxNotifyPropertyChanged, IMvxViewModel
    {
        protected MvxViewModel()
        {
        }

        public virtual Task Initialize()
        {
            return Task.CompletedTask;
        }

        public virtual void ViewCreated()
        {
        }

        public virtual void ViewAppearing()
        {
        }

        public virtual void ViewAppeared()
        {
        }

        public virtual void ViewDisappearing()
        {
        }

        public virtual void ViewDisappeared()
        {
        }
    }
}
