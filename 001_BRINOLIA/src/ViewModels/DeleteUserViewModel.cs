/*
 * Adds a Delete method, taking no arguments, to BaseViewModel's members.
 */
namespace BRINOLIA.ViewModels
{
    public class DeleteUserViewModel : BaseViewModel
    {
        public void Delete()
        {
        }
    }
}
