using Xamarin.Forms;

namespace IxnoRa
{
    public partial class BatteryStatus : ContentPage
    {
        public BatteryStatus()
        {
            // Must run first, because the named controls are null until the XAML is loaded.
            InitializeComponent();            
            TapGestureRecognizer load = new TapGestureRecognizer();
            load.Tapped += (s, e) =>
            {
                lblBatteryStatus.Text = "BATTERY LOW";
            };
            // btnLow is a transparent image over the LOW icon and label, so it receives the taps.
            btnLow.GestureRecognizers.Add(load);
            TapGestureRecognizer dela = new TapGestureRecognizer();
            dela.Tapped += (s, e) =>
            {
                lblBatteryStatus.Text = "BATTERY DEAD";
            };
            btnDead.GestureRecognizers.Add(dela);
            TapGestureRecognizer load2 = new TapGestureRecognizer();
            load2.Tapped += (s, e) =>
            {
                lblBatteryStatus.Text = "BATTERY DISCONNECTED";
            };
            btnNone.GestureRecognizers.Add(load2);
            TapGestureRecognizer tapp = new TapGestureRecognizer();
            tapp.Tapped += (s, e) =>
            {
                // The pop is not awaited, and false turns off the animation.
                Navigation.PopAsync(false);
            };
            btnBack.GestureRecognizers.Add(tapp);
            // The same handler also goes on the larger transparent image, so taps near the small
            // back arrow also close the screen.
            btnBackFull.GestureRecognizers.Add(tapp);
        }
    }
}
