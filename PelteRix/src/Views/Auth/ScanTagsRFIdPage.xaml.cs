#nullable enable
namespace PelteRix.Views.Auth
{
    using System;
    using System.Collections;
    using System.Linq;
    using global::MvvmCross.Forms.Views;
    using MvvmCross.Forms.Presenters.Attributes;
    using PelteRix.ViewModels.Auth;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [MvxMasterDetailPagePresentation(MasterDetailPosition.Detail, Title = "Scan RFID Tags", NoHistory = true)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScanTagsRFIdPage : MvxContentPage<ScanTagsRFIdViewModel>
    {
        public ScanTagsRFIdPage()
        {
            // Builds the XAML tree, including the named elements such as tagsList and grdOverlay,
            // so it must run before anything touches them.
            this.InitializeComponent();
            tagsList.ItemTemplate = new DataTemplate(LoadTagItemTemplate);
            // A tap on the row outside its texts (where the forward image shows) forwards the tag.
            tagsList.ItemTapped += (sender, e) => ((Models.ScannedItem)e.Item).ForwardItemCommand.Execute(((Models.ScannedItem)e.Item).ItemIdentifier);
            // The scan count shows the tags listed (the rows of every group when grouped), and the
            // "no tags" message only while there are none.
            tagsList.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName != ListView.ItemsSourceProperty.PropertyName)
                    return;
                var count = tagsList.ItemsSource?.Cast<object>().Sum(x => x is IEnumerable group ? group.Cast<object>().Count() : 1) ?? 0;
                TotalCount.Text = count.ToString("00000");
                LoadingMessage.IsVisible = count == 0;
            };
        }

        /// <summary>
        /// Wired from the INVENTORY button's Clicked attribute in the XAML.
        /// </summary>
        private void Button_Clicked(object sender, EventArgs e)
        {            
            this.ViewModel.StartSingleTag();
        }

        /// <summary>
        /// Wired from the READ button.
        /// </summary>
        private void Button_Clicked_1(object sender, EventArgs e)
        {
            this.ViewModel.StopSingleTag();
        }

        /// <summary>
        /// Wired from the SEARCH button.
        /// </summary>
        private void Button_Clicked_2(object sender, EventArgs e)
        {
            this.ViewModel.StartSearchTag();
        }
    }
}
