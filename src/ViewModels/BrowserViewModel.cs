/*
 * Backs the header of the browser pages.
 */
namespace TortaTor.ViewModels
{
    public class BrowserViewModel : BaseViewModel
    {
        private string _headerTitle;
        public string HeaderTitle
        {
            get => _headerTitle;
            set => SetProperty(ref _headerTitle, value);
        }
    }
}
