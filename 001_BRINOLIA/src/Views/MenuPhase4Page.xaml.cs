using BRINOLIA.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BRINOLIA.Views
{
    /// <summary>
    /// Clase que define la página del menú correspondiente a la 4ta etapa del torneo.
    /// Hereda la funcionalidad de un ContentPage.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuPhase4Page : ContentPage
    {
        /// <summary>
        /// Constructor de la clase MenuPhase4Page.
        /// Inicializa los componentes del XAML y establece el BindingContext con una instancia de MainPhaseMenuViewModel,
        /// configurada con la etapa 4.
        /// </summary>
        public MenuPhase4Page()
        {
            // InitializeComponent must run first so the XAML's Command bindings exist before the
            // BindingContext is set and they resolve against the view model.
            InitializeComponent();
            // The 4 selects this page's stage.
            BindingContext = new MainPhaseMenuViewModel(4);
        }
    }
}
