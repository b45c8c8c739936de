using BRINOLIA.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRINOLIA.Views
{
    [QueryProperty(nameof(Data), "data")]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class S1GroupsPage : ContentPage
    {
        /// <summary>
        /// Shell assigns this setter from the "data" query parameter, and that assignment replaces
        /// the BindingContext.
        /// </summary>
        public string Data
        {
            // Quita las comas del data y los mete a un array en el que el ID esta en 0
            set
            {
                // The query value arrives URL-encoded, so it is unescaped before splitting. Index
                // 0 must parse as a Guid, and at least seven fields are needed. Indexes 4 and 5
                // are passed in swapped order.
                string[] ValueArray = System.Uri.UnescapeDataString(value).Split(',');

                // Pasa al ViewModel los elementos del array
                BindingContext = 
                    new GroupsViewModel(0, System.Guid.Empty, System.Guid.Empty, string.Empty, string.Empty,
                    new System.Guid(ValueArray[0]), ValueArray[1], ValueArray[2], ValueArray[3],
                    ValueArray[5], ValueArray[4], ValueArray[6]);
            }
        }
        public S1GroupsPage()
        {
            InitializeComponent();
        }
    }
}
