using System;
using MvvmCross.Forms.Views;
using PelteRix.ViewModels.Auth;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelteRix.Views.Auth
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InventoryMove : MvxContentPage<InventoryMoveViewModel>
    {
        /// <summary>
        /// MvvmCross supplies this page's view model, typed as InventoryMoveViewModel by the
        /// generic base class.
        /// </summary>
        public InventoryMove()
        {
            // Builds the controls declared in the paired XAML, which the XamlCompilation attribute
            // compiles ahead of time; named elements are null until this call returns.
            InitializeComponent();
        }

        private void Button_Pressed(object sender, EventArgs e){

        }

        private void Button_Clicked(object sender, EventArgs e){

        }

        private void Button_Pressed_1(object sender, EventArgs e){

        }

        private void Button_Clicked_1(object sender, EventArgs e){

        }

        private void Button_Pressed_2(object sender, EventArgs e){

        }
    }
}
