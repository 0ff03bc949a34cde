/*
 * Shows the vehicles as a list and as pins on a Google map, with filter buttons by battery status.
 * The constructor loads the full list into the static cp and wires every tap handler. Each filter
 * tap rebuilds cpvisible from cp, points the list at it and calls LoadMap, which redraws the pins
 * in cpvisible order and fits the map around them. DeviceSelected relies on that order: the
 * position of a row in cpvisible is also the position of its pin in MyMap.Pins. A filter change
 * therefore has to be followed by LoadMap before a selection is handled.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using System.Collections.ObjectModel;

namespace IxnoRa
{
	public partial class ListAllVehicles : ContentPage
	{
		/// <summary>
		/// Full vehicle list, filled once in the constructor. Being static, it is replaced whenever
		/// a new page is built.
		/// </summary>
		public static ObservableCollection<CarPlacement> cp { get; private set; }
		/// <summary>
		/// Subset now shown in both the list and the map. Its order must match MyMap.Pins, since
		/// DeviceSelected indexes both with the same number.
		/// </summary>
		public static ObservableCollection<CarPlacement> cpvisible { get; private set; }
        /// <summary>
        /// Position in cpvisible of the row tapped last. It is also used as the index of that row's
        /// pin.
        /// </summary>
        public static int selectedindex=0;

		public ListAllVehicles ()
		{
			InitializeComponent ();
            var tapGestureRecognizerclosemapmodal = new TapGestureRecognizer();
            
            // The built-in map controls are turned off; map type is chosen through btnMapLayer and
            // llomapbuttons instead.
            MyMap.UiSettings.MyLocationButtonEnabled = false;
            MyMap.UiSettings.ZoomControlsEnabled = false;

            // Toggles the LLO panel. Hiding it grows the map to 0.85 of the height, shrinking it
            // to 0.4 when shown. The arrow, layer button and layer menu move to keep their place
            // against the map's lower part, and the chevron flips to show which way the next tap
            // goes.
            tapGestureRecognizerclosemapmodal.Tapped += (s, e) => {
                if(LLO.IsVisible)
                {
                    Device.BeginInvokeOnMainThread(() => {
                        LLO.IsVisible = false;
                        AbsoluteLayout.SetLayoutBounds(MyMap, new Rectangle(0d, 0.39d, 1d, 0.85));
                        AbsoluteLayout.SetLayoutBounds(btnDownArrow, new Rectangle(0.03, 0.87d, 30, 30));
                        AbsoluteLayout.SetLayoutBounds(btnMapLayer, new Rectangle(0.97, 0.87d, 30, 30));
                        AbsoluteLayout.SetLayoutBounds(llomapbuttons, new Rectangle(0.97, 0.7d, 0.45, 0.25));
                        btnDownArrow.Source = "chevronnorth.png";
                    });
                }
                else
                {
                    LLO.IsVisible = true;
                    AbsoluteLayout.SetLayoutBounds(MyMap, new Rectangle(0d, 0.095d, 1d, 0.4d));
                    AbsoluteLayout.SetLayoutBounds(btnDownArrow, new Rectangle(0.03, 0.4d, 30, 30));
                    AbsoluteLayout.SetLayoutBounds(btnMapLayer, new Rectangle(0.97, 0.4d, 25, 25));
                    AbsoluteLayout.SetLayoutBounds(llomapbuttons, new Rectangle(0.97, 0.18d, 0.45, 0.25));
                    btnDownArrow.Source = "chevronsouth.png";
                    Device.BeginInvokeOnMainThread(() => {
                        
                    });
                }
            };
            btnDownArrow.GestureRecognizers.Add(tapGestureRecognizerclosemapmodal);

            var tapGestureRecognizer = new TapGestureRecognizer();
            // Shows or hides the layer menu. Choosing a map type in btnSat, btnMap or btnHybrid
            // also hides it.
            tapGestureRecognizer.Tapped += (s, e) => {

                if (llomapbuttons.IsVisible)
                {
                    llomapbuttons.IsVisible = false;
                }
                else
                {
                    llomapbuttons.IsVisible = true;
                }
                
            };
            btnMapLayer.GestureRecognizers.Add(tapGestureRecognizer);

            var tapGestureRecognizerMenu = new TapGestureRecognizer();
            tapGestureRecognizerMenu.Tapped += (s, e) => {
                // Opens the menu by setting IsPresented on the application's main page, which must
                // be a MainPage.
                MainPage mp = Application.Current.MainPage as MainPage;
                mp.IsPresented = true;
            };
            Menu.GestureRecognizers.Add(tapGestureRecognizerMenu);

            var tapGestureRecognizerback = new TapGestureRecognizer();
            tapGestureRecognizerback.Tapped += (s, e) => {
                // Search state in Shared is reset before leaving, so the previous page starts
                // fresh. The page pops without animation.
                Shared.ResetSearch();
                Navigation.PopAsync(false);
            };
            btnBack.GestureRecognizers.Add(tapGestureRecognizerback);
            // One recognizer serves both back buttons.
            btnBackFull.GestureRecognizers.Add(tapGestureRecognizerback);

            var tapGestureRecognizerGood = new TapGestureRecognizer();
            // Each filter handler marks its own label black and the rest white, then rebuilds
            // cpvisible and calls LoadMap so the pins follow the list.
            tapGestureRecognizerGood.Tapped += (s, e) => {
                lblAll.TextColor = Color.White;
                lblLow.TextColor = Color.White;
                lblGood.TextColor = Color.Black;
                lblDead.TextColor = Color.White;
                lblNone.TextColor = Color.White;
                // A new collection on each tap leaves cp untouched. The test is an exact,
                // case-sensitive match on batterystatus, so a vehicle with any other value appears
                // only under All.
                cpvisible = new ObservableCollection<CarPlacement>();
                foreach (CarPlacement c in cp)
                {
                    if (c.batterystatus == "FINE")
                        cpvisible.Add(c);
                }

                vehicleListView.ItemsSource = cpvisible;
                LoadMap();
            };
            btnGood.GestureRecognizers.Add(tapGestureRecognizerGood);

            var tapGestureRecognizerAll = new TapGestureRecognizer();
            tapGestureRecognizerAll.Tapped += (s, e) => {
                lblAll.TextColor = Color.Black;
                lblLow.TextColor = Color.White;
                lblGood.TextColor = Color.White;
                lblDead.TextColor = Color.White;
                lblNone.TextColor = Color.White;
                // All does not copy: cpvisible becomes the same instance as cp.
                cpvisible = cp;
                vehicleListView.ItemsSource = cpvisible;
                LoadMap();
            };
            btnAll.GestureRecognizers.Add(tapGestureRecognizerAll);

            var tapGestureRecognizerLow = new TapGestureRecognizer();
            tapGestureRecognizerLow.Tapped += (s, e) => {
                lblAll.TextColor = Color.White;
                lblLow.TextColor = Color.Black;
                lblGood.TextColor = Color.White;
                lblDead.TextColor = Color.White;
                lblNone.TextColor = Color.White;
                cpvisible = new ObservableCollection<CarPlacement>();
                foreach (CarPlacement c in cp)
                {
                    if (c.batterystatus == "LOW")
                        cpvisible.Add(c);
                }
                vehicleListView.ItemsSource = cpvisible;
                LoadMap();
            };
            btnLow.GestureRecognizers.Add(tapGestureRecognizerLow);

            var tapGestureRecognizerDead = new TapGestureRecognizer();
            tapGestureRecognizerDead.Tapped += (s, e) => {
                lblAll.TextColor = Color.White;
                lblLow.TextColor = Color.White;
                lblGood.TextColor = Color.White;
                lblDead.TextColor = Color.Black;
                lblNone.TextColor = Color.White;
                cpvisible = new ObservableCollection<CarPlacement>();
                foreach (CarPlacement c in cp)
                {
                    if (c.batterystatus == "DEAD")
                        cpvisible.Add(c);
                }
                vehicleListView.ItemsSource = cpvisible;
                LoadMap();
            };
            btnDead.GestureRecognizers.Add(tapGestureRecognizerDead);

            var tapGestureRecognizerNone = new TapGestureRecognizer();
            tapGestureRecognizerNone.Tapped += (s, e) => {
                lblAll.TextColor = Color.White;
                lblLow.TextColor = Color.White;
                lblGood.TextColor = Color.White;
                lblDead.TextColor = Color.White;
                lblNone.TextColor = Color.Black;
                cpvisible = new ObservableCollection<CarPlacement>();
                foreach (CarPlacement c in cp)
                {
                    if (c.batterystatus == "DISCONNECTED")
                        cpvisible.Add(c);
                }
                vehicleListView.ItemsSource = cpvisible;
                LoadMap();
            };
            btnNone.GestureRecognizers.Add(tapGestureRecognizerNone);

            vehicleListView.ItemSelected += DeviceSelected;

            // The initial load takes the "ALL" list from Shared. The All label starts highlighted
            // to match, and LoadMap places the first set of pins.
            cp = new ObservableCollection<CarPlacement>(Shared.GetInfoList("ALL").ToList());
            vehicleListView.ItemsSource = cp;
            cpvisible=cp;
            lblAll.TextColor = Color.Black;
            LoadMap();
        }

        void btnSat_Clicked(object sender, EventArgs e)
        {
            MyMap.MapType = Xamarin.Forms.GoogleMaps.MapType.Satellite;
            llomapbuttons.IsVisible = false;
        }

        void btnMap_Clicked(object sender, EventArgs e)
        {
            MyMap.MapType = Xamarin.Forms.GoogleMaps.MapType.Street;
            llomapbuttons.IsVisible = false;
        }

        void btnHybrid_Clicked(object sender, EventArgs e)
        {
            MyMap.MapType = Xamarin.Forms.GoogleMaps.MapType.Hybrid;
            llomapbuttons.IsVisible = false;
        }

        protected void LoadMap()
        {
            try
            {
                // Counts come from Shared.totals rather than from cpvisible, so they stay the same
                // across filters. Index 4 feeds All, 0 Good, 1 Low, 3 Dead and 2 None.
                lblAllCount.Text = Shared.totals[4].ToString();
                lblGoodCount.Text = Shared.totals[0].ToString();
                lblLowCount.Text = Shared.totals[1].ToString();
                lblDeadCount.Text = Shared.totals[3].ToString();
                lblNoneCount.Text = Shared.totals[2].ToString();

                // The starting values lie outside any latitude or longitude, so the first pin
                // replaces all four. If cpvisible is empty, they stay as they are and the map keeps
                // its region.
                double endlon = -10000, startlon = 10000, endlat = -10000, startlat = 10000;
                        // Pins are cleared and re-added in cpvisible order, which keeps each pin
                        // index equal to its row index.
                        MyMap.Pins.Clear();
                        foreach (CarPlacement pinfo in cpvisible)
                        {
                            Xamarin.Forms.GoogleMaps.Position position = new Xamarin.Forms.GoogleMaps.Position(pinfo.Latitude, pinfo.Longitude);

                            var pin = new Xamarin.Forms.GoogleMaps.Pin
                            {
                                Icon = Xamarin.Forms.GoogleMaps.BitmapDescriptorFactory.FromBundle("Map_Vehicle01.png"),
                                Type = Xamarin.Forms.GoogleMaps.PinType.Place,
                                Label = pinfo.dsi + " | " + pinfo.stocktitle,
                                Address = pinfo.infotitle,
                                Position = position,
                                ZIndex = 5
                            };
                            // Tracks the bounding box of all pins while adding them.
                            if (position.Latitude > endlat)
                                endlat = position.Latitude;
                            if (position.Latitude < startlat)
                                startlat = position.Latitude;
                            if (position.Longitude > endlon)
                                endlon = position.Longitude;
                            if (position.Longitude < startlon)
                                startlon = position.Longitude;
                            MyMap.Pins.Add(pin);

                        }
                        // The region is centred on the middle of the bounding box, with the
                        // corner-to-corner distance as its radius. For pins at latitudes 10 and 12
                        // and longitudes 20 and 24, the centre is (11, 22) and the radius is the
                        // distance from (12, 24) to (10, 20). That result is taken as kilometres.
                        double mapdiagonaldistance = Shared.distanceCalc(endlat, endlon, startlat, startlon, 'K');
                        double mapmiddlelatitude = (startlat + endlat) / 2;
                        double mapmiddlelongitude = (startlon + endlon) / 2;
                        // With no visible vehicles the sentinel bounds would give a meaningless
                        // region, so the map is left where it is.
                        if (cpvisible.Count > 0)
                            MyMap.MoveToRegion(Xamarin.Forms.GoogleMaps.MapSpan.FromCenterAndRadius(new Xamarin.Forms.GoogleMaps.Position(mapmiddlelatitude, mapmiddlelongitude), Xamarin.Forms.GoogleMaps.Distance.FromKilometers(mapdiagonaldistance)), true);
            }
            catch (Exception)
            {
            }
        }

        private void DeviceSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // Clearing SelectedItem below raises ItemSelected again with a null item. This
                // check lets that second call do nothing. Clearing the selection also lets the
                // same row be tapped again.
                if (e.SelectedItem != null)
                {
                    // The row is found by reference in cpvisible, not in cp, because the pins were
                    // built from cpvisible.
                    var index = cpvisible.IndexOf(e.SelectedItem as CarPlacement);

                    (sender as ListView).SelectedItem = null;
                    selectedindex = index;
                    Xamarin.Forms.GoogleMaps.Position position = new Xamarin.Forms.GoogleMaps.Position(cpvisible[selectedindex].Latitude, cpvisible[selectedindex].Longitude);
                    // Selecting the pin at the same index works only if the pins still mirror
                    // cpvisible, as LoadMap leaves them. The map then zooms to a 0.8 km radius
                    // around the vehicle without animation.
                    MyMap.SelectedPin = MyMap.Pins[selectedindex];
                    MyMap.MoveToRegion(Xamarin.Forms.GoogleMaps.MapSpan.FromCenterAndRadius(position, Xamarin.Forms.GoogleMaps.Distance.FromKilometers(0.8)), false);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
