/*
 * Binds a list to the view model's ScheduleList, drawn by ScheduleCell, with a create button under
 * it. The button reaches the view model's NavigationService, which opens a newly built
 * ScheduleEditPage.
 */
using Humanizer;
using FenroRio.Controls;
using FenroRio.Controls.CustomCells;
using FenroRio.Controls.Extras;
using FenroRio.Controls.XFBehaviors;
using FenroRio.Helpers;
using FenroRio.Services;
using FenroRio.ViewModels;
using FenroRio.Views.AddProduct.Steps;
using Naylah.Services.Client;
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace FenroRio.Views
{
    /// <summary>
    /// Lists the existing schedules and opens the editor for a new one.
    /// </summary>
    public class ScheduleListPage : ContentPageDataBase<ScheduleLisViewModel>
    {
        public ScheduleListPage() : base(true)
        {
        }

        public override void OnCreate()
        {
            var grid = new Grid();
            // The Star row gives the list all the height the Auto button row leaves, so the button
            // stays at the bottom and the ListView scrolls on its own.
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.Children.Add(List(), 0, 0);
            grid.Children.Add(Button(), 0, 1);
            this.Title = "Selecione um horário para o seu estabelecimento";
            this.SetContentLoader(grid, FenroRioContentLoader.LoaderType.WhiteSimple);
        }

        private View List()
        {
            // Recycled cells are reused across items, so ScheduleCell must take everything it
            // shows from its BindingContext. HasUnevenRows lets each cell size to its content.
            var listView = new ListView(ListViewCachingStrategy.RecycleElementAndDataTemplate)
            {
                HasUnevenRows = true,
                ItemTemplate = new DataTemplate(typeof(ScheduleCell))
            };

            // No mode is given, so the list reads ScheduleList from the view model and never
            // writes it back.
            listView.SetBinding(ListView.ItemsSourceProperty, CreateBinding(x => x.ScheduleList));

            return listView;

        }

        private View Button()
        {
            // Vm is read inside the lambda at tap time, and every tap builds a new
            // ScheduleEditPage instance.
            var view = new ButtonStackLayout()
            {
                LabelButton = { Text = "Criar novo horário" },
                Behaviors = { new TapViewBehavior { Command = new Command(async () => await Vm.NavigationService.NavigateAsync(new ScheduleEditPage())) } }
            };

            return view;
        }
    }
}
