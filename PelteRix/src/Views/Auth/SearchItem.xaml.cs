using MvvmCross.Forms.Views;
using PelteRix.ViewModels.Auth;

namespace PelteRix.Views.Auth
{
    /// <summary>
    /// Clase que gestiona la vista de búsqueda de un ítem.
    /// </summary>
    public partial class SearchItem : MvxContentPage<SearchItemViewModel>
    {
        /// <summary>
        /// Inicializa una nueva instancia.
        /// </summary>
        public SearchItem()
        {
            // Builds the controls declared in the page's XAML; named controls stay null until this
            // call runs.
            InitializeComponent();
        }
    }
}
