/*
 * Code-behind for a MvvmCross login page bound to EmployeeLoginViewModel and presented with
 * NoHistory.
 */
using System.CodeDom.Compiler;
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Forms.Views;
using PelteRix.ViewModels;
using Xamarin.Forms.Xaml;

namespace PelteRix.Views
{
    [MvxContentPagePresentation(NoHistory = true)]
    public partial class EmployeeLoginPage : MvxContentPage<EmployeeLoginViewModel>
    {
        public EmployeeLoginPage()
        {
            // Builds the controls declared in the page's XAML; it must run before any of them is
            // used.
            InitializeComponent();
        }
    }
}
