/*
 * Shows a menu page whose buttons each push a new page onto the navigation stack, and displays the
 * shared account name. Tapping the Menu element opens the flyout of the application's main page.
 * Each time this page appears, it resets the shared search state.
 */
namespace IxnoRa {
    using System;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    public partial class MenuList : global::Xamarin.Forms.ContentPage {
        
        void BatteryStatus_Clicked(object sender, System.EventArgs e)
        {
            Navigation.PushAsync(new BatteryStatus());
        }

        void ListAllVehicles_Clicked(object sender, System.EventArgs e)
        {
            Navigation.PushAsync(new ListAllVehicles());
        }

        void VehiclesSearch_Clicked(object sender, System.EventArgs e)
        {
            Navigation.PushAsync(new VehiclesSearch());
        }

        public MenuList()
        {
            InitializeComponent();
            
            // The name is read only once, at construction, so later changes to Shared.accountname
            // do not show until a new MenuList is created.
            lblAccountName.Text = Shared.accountname;

            TapGestureRecognizer menuTap = new TapGestureRecognizer();
            menuTap.Tapped += (s,e) => 
            {
                MainPage mainPage = Application.Current.MainPage as MainPage;
                mainPage.IsPresented = true;
            };
            Menu.GestureRecognizers.Add(menuTap);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // This also runs when the user navigates back to this page, so search criteria do not
            // carry over to the next search.
            Shared.ResetSearch();
        }
    }
}
