/*
 * Exposes a bindable PageTitle string and copies each new value into the heading element's Text
 * through the property-changed callback.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelteRix.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HeaderView : ContentView
    {
        /// <summary>
        /// Defaults to null and two-way binding; the callback fires when the stored value changes.
        /// </summary>
        public static readonly BindableProperty PageTitleProperty =
            BindableProperty.Create(propertyName: "PageTitle", typeof(string), typeof(HeaderView), null, BindingMode.TwoWay,
                propertyChanged: PageTitlePropertyChangedDelegate);


        public string PageTitle
        {
            get => (string)GetValue(PageTitleProperty);
            set
            {
                // Returns early on equal strings, so no redundant notification is raised.
                if (string.Equals(PageTitle, value))
                {
                    return;
                }
                SetValue(PageTitleProperty, value);
                this.OnPropertyChanged("PageTitle");
            }
        }


        private static void PageTitlePropertyChangedDelegate(BindableObject bindable, object value, object newValue)
        {
            HeaderView m = (HeaderView)bindable;
            // Relies on heading existing, which InitializeComponent sets up in the constructor.
            m.heading.Text = (string)newValue;
        }

        public HeaderView()
        {
            InitializeComponent();

        }

      
    }
}
