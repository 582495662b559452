/*
 * Builds the deal-card images for the game table page. DealCards creates ten identical Image
 * views, binds each to the TableDealCard property of the page's binding context, places them all
 * in the same cell of MainGridLayout and stores them in the DealCards1 to DealCards10 fields,
 * where other members of the class can reach them. Each image starts fully transparent with zero
 * translation, so nothing shows until its opacity or translation is changed.
 */
using Xamarin.Forms;

namespace CallaLio.Views.GameTables
{
    public partial class GameTable : ContentPage
    {
        // Creates ten invisible deal-card images stacked on the main grid; they all show the table's deal card.
        public void DealCards()
        {
            // Opacity 0 hides the image while it still takes part in layout. TranslationX and
            // TranslationY start at 0, so any later translation is an offset from the image's
            // centred spot in the grid cell.
            DealCards1 = new Image() { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, HeightRequest = 47, WidthRequest = 32, Opacity = 0, TranslationX = 0, TranslationY = 0 };
            // The binding path is resolved against the image's BindingContext, which it inherits
            // from the page once it is added to MainGridLayout. If TableDealCard cannot be found,
            // the binding fails without an exception and the image has no source.
            DealCards1.SetBinding(Image.SourceProperty, new Binding("TableDealCard"));
            Grid.SetRow(DealCards1, 0);
            // Row 0 with a span of 2 in column 0 gives every deal card the same area, centred, so
            // all ten sit exactly on top of each other.
            Grid.SetRowSpan(DealCards1, 2);
            Grid.SetColumn(DealCards1, 0);
            // Adding the view to the grid's children is what puts it on the page; storing it in
            // the field alone would not draw it.
            MainGridLayout.Children.Add(DealCards1);


            // Same setup as the first card; only the field that stores the image differs.
            DealCards2 = new Image() { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, HeightRequest = 47, WidthRequest = 32, Opacity = 0, TranslationX = 0, TranslationY = 0 };
            DealCards2.SetBinding(Image.SourceProperty, new Binding("TableDealCard"));
            Grid.SetRow(DealCards2, 0);
            Grid.SetRowSpan(DealCards2, 2);
            Grid.SetColumn(DealCards2, 0);
            MainGridLayout.Children.Add(DealCards2);


            DealCards3 = new Image() { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, HeightRequest = 47, WidthRequest = 32, Opacity = 0, TranslationX = 0, TranslationY = 0 };
            DealCards3.SetBinding(Image.SourceProperty, new Binding("TableDealCard"));
            Grid.SetRow(DealCards3, 0);
            Grid.SetRowSpan(DealCards3, 2);
            Grid.SetColumn(DealCards3, 0);
            MainGridLayout.Children.Add(DealCards3);


            DealCards4 = new Image() { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, HeightRequest = 47, WidthRequest = 32, Opacity = 0, TranslationX = 0, TranslationY = 0 };
            DealCards4.SetBinding(Image.SourceProperty, new Binding("TableDealCard"));
            Grid.SetRow(DealCards4, 0);
            Grid.SetRowSpan(DealCards4, 2);
            Grid.SetColumn(DealCards4, 0);
            MainGridLayout.Children.Add(DealCards4);


            DealCards5 = new Image() { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, HeightRequest = 47, WidthRequest = 32, Opacity = 0, TranslationX = 0, TranslationY = 0 };
            DealCards5.SetBinding(Image.SourceProperty, new Binding("TableDealCard"));
            Grid.SetRow(DealCards5, 0);
            Grid.SetRowSpan(DealCards5, 2);
            Grid.SetColumn(DealCards5, 0);
            MainGridLayout.Children.Add(DealCards5);


            DealCards6 = new Image() { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, HeightRequest = 47, WidthRequest = 32, Opacity = 0, TranslationX = 0, TranslationY = 0 };
            DealCards6.SetBinding(Image.SourceProperty, new Binding("TableDealCard"));
            Grid.SetRow(DealCards6, 0);
            Grid.SetRowSpan(DealCards6, 2);
            Grid.SetColumn(DealCards6, 0);
            MainGridLayout.Children.Add(DealCards6);


            DealCards7 = new Image() { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, HeightRequest = 47, WidthRequest = 32, Opacity = 0, TranslationX = 0, TranslationY = 0 };
            DealCards7.SetBinding(Image.SourceProperty, new Binding("TableDealCard"));
            Grid.SetRow(DealCards7, 0);
            Grid.SetRowSpan(DealCards7, 2);
            Grid.SetColumn(DealCards7, 0);

            // Later children of a Grid are drawn above earlier ones, so DealCards7 covers the
            // first six.
            MainGridLayout.Children.Add(DealCards7);


            DealCards8 = new Image() { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, HeightRequest = 47, WidthRequest = 32, Opacity = 0, TranslationX = 0, TranslationY = 0 };
            DealCards8.SetBinding(Image.SourceProperty, new Binding("TableDealCard"));
            Grid.SetRow(DealCards8, 0);
            Grid.SetRowSpan(DealCards8, 2);
            Grid.SetColumn(DealCards8, 0);

            MainGridLayout.Children.Add(DealCards8);


            DealCards9 = new Image() { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, HeightRequest = 47, WidthRequest = 32, Opacity = 0, TranslationX = 0, TranslationY = 0 };
            DealCards9.SetBinding(Image.SourceProperty, new Binding("TableDealCard"));
            Grid.SetRow(DealCards9, 0);
            Grid.SetRowSpan(DealCards9, 2);
            Grid.SetColumn(DealCards9, 0);

            MainGridLayout.Children.Add(DealCards9);


            DealCards10 = new Image() { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, HeightRequest = 47, WidthRequest = 32, Opacity = 0, TranslationX = 0, TranslationY = 0 };
            DealCards10.SetBinding(Image.SourceProperty, new Binding("TableDealCard"));
            Grid.SetRow(DealCards10, 0);
            Grid.SetRowSpan(DealCards10, 2);
            Grid.SetColumn(DealCards10, 0);

            // DealCards10 is added last and sits at the top of the stack. Each call of DealCards
            // adds ten more images and points the fields at the new ones, while the earlier images
            // stay in MainGridLayout.
            MainGridLayout.Children.Add(DealCards10);
        }
    }

}
