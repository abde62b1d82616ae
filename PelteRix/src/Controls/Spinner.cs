using Xamarin.Forms;

namespace PelteRix.Controls
{
    /// <summary>
    /// A busy indicator of up to three circles (ItemsSource names them, outer to inner), each
    /// with its colour and turn duration in milliseconds.
    /// </summary>
    public class Spinner : ContentView
    {
        public Spinner()
        {
            Content = new ActivityIndicator { Color = Color.Green };
            Content.SetBinding(ActivityIndicator.IsRunningProperty, new Binding(nameof(IsSpinning), source: this));
        }

        public static readonly BindableProperty IsSpinningProperty = BindableProperty.Create(nameof(IsSpinning), typeof(bool), typeof(Spinner), false);

        public bool IsSpinning
        {
            get { return (bool)GetValue(IsSpinningProperty); }
            set { SetValue(IsSpinningProperty, value); }
        }

        public string ItemsSource { get; set; }
        public bool InnerCircle_IsSpinning { get; set; }
        public Color InnerCircle_Color { get; set; }
        public int MiddleCircle_Duration { get; set; }
        public Color MiddleCircle_Color { get; set; }
        public int OuterCircle_Duration { get; set; }
        public Color OuterCircle_Color { get; set; }
    }
}
