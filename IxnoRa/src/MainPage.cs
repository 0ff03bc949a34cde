/*
 * Builds a flyout whose side list offers Menu and Log Off, with the menu list as the first detail
 * page. Picking an entry either puts a fresh instance of its page type, made by reflection, in a
 * new navigation stack as the detail and closes the side list, or, for the login page type, calls
 * Shared.DoLogOff and replaces the app's whole main page with a new login stack, so this flyout is
 * dropped.
 */
using System;
using System.Collections.Generic;
using Taldaria.Objects;
using Xamarin.Forms;

namespace IxnoRa
{
    /// <summary>
    /// The side menu around the app's pages, which push onto the Detail.
    /// </summary>
    public class MainPage : FlyoutPage
    {
        public MainPage()
        {
            var menuListView = new ListView
            {
                ItemsSource = new List<MasterPageItem>
                {
                    new MasterPageItem { Title = "Menu", TargetType = typeof(MenuList) },
                    new MasterPageItem { Title = "Log Off", TargetType = typeof(LoginPage) }
                },
                ItemTemplate = new DataTemplate(() =>
                {
                    var title = new Label();
                    title.SetBinding(Label.TextProperty, "Title");
                    return new ViewCell { View = title };
                })
            };
            menuListView.ItemSelected += MenuItemSelected;

            Flyout = new ContentPage { Title = "Menu", Content = menuListView };
            Detail = new NavigationPage(new MenuList());
        }

        void MenuItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var item = e.SelectedItem as MasterPageItem;
            // Deselection fires with a null item.
            if (item == null)
                return;

            if (item.TargetType == typeof(LoginPage))
            {
                Shared.DoLogOff();
                Application.Current.MainPage = new NavigationPage(new LoginPage());
                return;
            }

            Detail = new NavigationPage((Page)Activator.CreateInstance(item.TargetType));
            IsPresented = false;
        }
    }
}
