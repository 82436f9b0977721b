// Stands in for MvvmCross (Binding): the binding context a page exposes, holding its page model.
namespace MvvmCross.Binding.BindingContext
{
    public interface IMvxBindingContext
    {
        /// <summary>
        /// The page model the page binds to.
        /// </summary>
        object DataContext { get; }
    }

    public class MvxBindingContext : IMvxBindingContext
    {
        public MvxBindingContext(object dataContext)
        {
            DataContext = dataContext;
        }

        public object DataContext { get; }
    }
}
