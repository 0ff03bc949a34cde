/*
 * Builds a page whose tap targets set a status label to one of three fixed battery messages, or
 * pop the page off the navigation stack.
 */
using Xamarin.Forms;

namespace IxnoRa
{
    public partial class BatteryStatus : ContentPage
    {
        public BatteryStatus()
        {
            // Must run first so the XAML-named elements exist before recognizers are attached to
            // them.
            InitializeComponent();            
            TapGestureRecognizer tapLow = new TapGestureRecognizer();
            tapLow.Tapped += (s, e) =>
            {
                lblBatteryStatus.Text = "BATTERY LOW";
            };
            btnLow.GestureRecognizers.Add(tapLow);
            TapGestureRecognizer tapDead = new TapGestureRecognizer();
            tapDead.Tapped += (s, e) =>
            {
                lblBatteryStatus.Text = "BATTERY DEAD";
            };
            btnDead.GestureRecognizers.Add(tapDead);
            TapGestureRecognizer tapNone = new TapGestureRecognizer();
            tapNone.Tapped += (s, e) =>
            {
                lblBatteryStatus.Text = "BATTERY DISCONNECTED";
            };
            btnNone.GestureRecognizers.Add(tapNone);
            // A single recognizer is shared by both back controls; PopAsync(false) skips the
            // transition animation and is not awaited.
            TapGestureRecognizer tapBack = new TapGestureRecognizer();
            tapBack.Tapped += (s, e) =>
            {
                Navigation.PopAsync(false);
            };
            btnBack.GestureRecognizers.Add(tapBack);
            btnBackFull.GestureRecognizers.Add(tapBack);
        }
    }
}
