/*
 * Registers the page's embedded XAML resource and, at runtime, applies that XAML to the page and
 * then fetches the list view it names into a field.
 */
[assembly: global::Xamarin.Forms.Xaml.XamlResourceIdAttribute("PelteRix.Views.Auth.SearchItem.xaml", "Views/Auth/SearchItem.xaml", typeof(global::PelteRix.Views.Auth.SearchItem))]

namespace PelteRix.Views.Auth {
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    [global::Xamarin.Forms.Xaml.XamlFilePathAttribute("Views\\Auth\\SearchItem.xaml")]
    public partial class SearchItem : MvvmCross.Forms.Views.MvxContentPage<global::PelteRix.ViewModels.Auth.SearchItemViewModel> {
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private global::Xamarin.Forms.ListView MyListView;
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private void __InitComponentRuntime() {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(SearchItem));
            // This lookup has to follow LoadFromXaml, because the named element only exists once
            // the XAML has been applied to the page.
            MyListView = this.FindByName<global::Xamarin.Forms.ListView>("MyListView");
        }
    }
}
