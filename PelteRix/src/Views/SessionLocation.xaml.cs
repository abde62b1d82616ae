/*
 * Code-behind for a page bound to SessionLocationViewModel that loads its XAML layout and, when a
 * switch is toggled while the QR view is hidden, asks the view model to go to the location read.
 */
using System;
using MvvmCross.Forms.Views;
using PelteRix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelteRix.Views
{
    public partial class SessionLocation : MvxContentPage<SessionLocationViewModel>
    {
        public SessionLocation()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Runs on each toggle in either direction, because the switch's new value in e is never
        /// read.
        /// </summary>
        void Switch_Toggled(System.Object sender, Xamarin.Forms.ToggledEventArgs e)
        {
            if (this != null)
            {
                
                var sessionLocationViewModel = this.ViewModel;
                // With no view model attached, the toggle is ignored.
                if (sessionLocationViewModel != null)
                {
                    if (!sessionLocationViewModel.IsQrVisible)
                    {
                        sessionLocationViewModel.NavigateToLocationRead();
                    }
                }
            }

        }
    }
}
