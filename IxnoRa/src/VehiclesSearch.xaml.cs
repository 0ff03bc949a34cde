/*
 * A vehicle search form that copies the VIN, stock number, make, model, colour, year and the
 * search-all switch into static Shared fields, then pushes a ListAllVehicles page.
 * Shared.ResetSearch runs each time the page appears, and Clear empties both the form and those
 * Shared fields.
 */
using System;
using Xamarin.Forms;


namespace IxnoRa
{
    public partial class VehiclesSearch : ContentPage
    {
        void Apply_Clicked(object sender, System.EventArgs e)
        {
            // The Shared fields are written before the push, so they already hold the form's
            // values when ListAllVehicles is constructed.
            Shared.vinnosearch = txtVinNo.Text;
            Shared.stocknosearch = txtStockNo.Text;
            Shared.make = txtMake.Text;
            Shared.model = txtModel.Text;
            Shared.color = txtColor.Text;
            Shared.year = txtYear.Text;
            Shared.otherdealers = swcSearchAll.IsToggled;
            Navigation.PushAsync(new ListAllVehicles());
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // This runs on every appearance, including the return from ListAllVehicles by back
            // navigation, not only on first display.
            Shared.ResetSearch();
        }
        void Clear_ButtonClicked(object sender, System.EventArgs e)
        {
            txtVinNo.Text = "";
            txtStockNo.Text = "";
            Shared.vinnosearch = txtVinNo.Text;
            txtMake.Text = "";
            txtModel.Text = "";
            txtColor.Text = "";
            txtYear.Text = "";
            swcSearchAll.IsToggled = false;
            Shared.stocknosearch = txtStockNo.Text;
            Shared.make = txtMake.Text;
            Shared.model = txtModel.Text;
            Shared.color = txtColor.Text;
            Shared.year = txtYear.Text;
            Shared.otherdealers = swcSearchAll.IsToggled;
        }
        public VehiclesSearch()
        {
            InitializeComponent();
            var menuGesture = new TapGestureRecognizer();
            menuGesture.Tapped += (s, e) =>
            {
                var mainPage = App.Current.MainPage as MainPage;
                mainPage.IsPresented = true;
            };
            Menu.GestureRecognizers.Add(menuGesture);
            var back = new TapGestureRecognizer();
            back.Tapped += (s, e) =>
            {
                // Passing false pops without animation.
                Navigation.PopAsync(false);
            };
            // A single recognizer is attached to both back controls, so tapping either one pops
            // this page.
            btnBack.GestureRecognizers.Add(back);
            btnBackFull.GestureRecognizers.Add(back);
        }
    }
}
