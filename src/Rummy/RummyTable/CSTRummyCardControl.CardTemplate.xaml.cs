/*
 * Builds the visual tree for one card cell: a stack layout that accepts drops, holding a
 * single-row grid in which the card image and a small joker icon overlap. Drag and drop commands
 * are looked up on the BindingContext of an element registered as "ListItems" in one of the parent
 * name scopes. The visual properties come from the cell's own item. FindListItems must run before
 * any binding is built, because every command binding uses its result as source.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace CallaLio.Views.Rummy.RummyTable
{
    public partial class CSTRummyCardControl : ContentView
    {
		private sealed partial class CardCellTemplate
		{
			/// <summary>
			/// Returns a new tree on each call, so each cell gets its own gestures and its own name
			/// scope.
			/// </summary>
			internal object LoadDataTemplate()
			{
				// Found once and shared by all three command bindings below.
				object listItems = FindListItems();

				var stackLayout = new StackLayout
				{
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.StartAndExpand
				};

				// A fresh scope per cell keeps "cardGrid" and "cardimage" unique inside each cell,
				// even when many cells are built.
				INameScope nameScope = new NameScope();
				NameScope.SetNameScope(stackLayout, nameScope);

				var dropGestureRecognizer = new DropGestureRecognizer
				{
					AllowDrop = true
				};
				// Drag-over and drop both use the list's commands, with the dropped-on cell's item
				// as the parameter.
				dropGestureRecognizer.SetBinding(DropGestureRecognizer.DragOverCommandProperty, new Binding("BindingContext.ItemDraggedOverCommand", source: listItems));
				// "." binds to the cell's own BindingContext, meaning the item this cell shows.
				dropGestureRecognizer.SetBinding(DropGestureRecognizer.DragOverCommandParameterProperty, new Binding("."));
				dropGestureRecognizer.SetBinding(DropGestureRecognizer.DropCommandProperty, new Binding("BindingContext.ItemDroppedCommand", source: listItems));
				dropGestureRecognizer.SetBinding(DropGestureRecognizer.DropCommandParameterProperty, new Binding("."));
				stackLayout.GestureRecognizers.Add(dropGestureRecognizer);

				var grid = new Grid
				{
					StyleId = "cardGrid",
					RowDefinitions = new RowDefinitionCollection
					{
						new RowDefinition { Height = GridLength.Auto }
					},
					RowSpacing = 0.0,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.StartAndExpand
				};
				Grid.SetColumn(grid, 0);
				nameScope.RegisterName("cardGrid", grid);

				var cardImage = new Image
				{
					StyleId = "cardimage",
					BackgroundColor = Color.Transparent,
					Aspect = Aspect.AspectFit,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.StartAndExpand
				};
				nameScope.RegisterName("cardimage", cardImage);
				Grid.SetRow(cardImage, 0);
				// Title supplies the card picture; SelectedImageOpacity and Mar drive opacity and
				// margin from the item.
				cardImage.SetBinding(Image.SourceProperty, new Binding("Title", BindingMode.TwoWay));
				cardImage.SetBinding(VisualElement.OpacityProperty, new Binding("SelectedImageOpacity"));
				cardImage.SetBinding(View.MarginProperty, new Binding("Mar"));
				// Fixed values of 310 for height and 195 for width, set through RBiDi's
				// properties.
				cardImage.SetValue(RBiDi.HeightProperty, 310.0);
				cardImage.SetValue(RBiDi.WidthProperty, 195.0);

				var cardDragGestureRecognizer = new DragGestureRecognizer
				{
					CanDrag = true
				};
				cardDragGestureRecognizer.SetBinding(DragGestureRecognizer.DragStartingCommandProperty, new Binding("BindingContext.ItemDraggedCommand", source: listItems));
				cardDragGestureRecognizer.SetBinding(DragGestureRecognizer.DragStartingCommandParameterProperty, new Binding("."));
				cardImage.GestureRecognizers.Add(cardDragGestureRecognizer);
				grid.Children.Add(cardImage);

				// Placed in the same row as the card, so it overlays the card's start edge,
				// shifted down by 20. It is not registered in the name scope.
				var jokerImage = new Image
				{
					Source = ImageSource.FromFile("joker_icon"),
					Margin = new Thickness(1.0, 0.0, 2.0, 0.0),
					WidthRequest = 20.0,
					HeightRequest = 20.0,
					TranslationY = 20.0,
					BackgroundColor = Color.Transparent,
					Aspect = Aspect.AspectFit,
					HorizontalOptions = LayoutOptions.Start,
					VerticalOptions = LayoutOptions.Center
				};
				Grid.SetRow(jokerImage, 0);
				// Shown only while the item's IsVisibleJokerCard is true.
				jokerImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsVisibleJokerCard"));

				var jokerDragGestureRecognizer = new DragGestureRecognizer
				{
					CanDrag = true
				};
				// Dragging the joker icon raises the same drag-start command as the card, with the
				// same item as parameter.
				jokerDragGestureRecognizer.SetBinding(DragGestureRecognizer.DragStartingCommandProperty, new Binding("BindingContext.ItemDraggedCommand", source: listItems));
				jokerDragGestureRecognizer.SetBinding(DragGestureRecognizer.DragStartingCommandParameterProperty, new Binding("."));
				jokerImage.GestureRecognizers.Add(jokerDragGestureRecognizer);
				grid.Children.Add(jokerImage);

				stackLayout.Children.Add(grid);
				return stackLayout;
			}

			/// <summary>
			/// Walks parentValues in order and returns the first "ListItems" match found in any
			/// parent's name scope. Parents that are not bindable, or that have no scope, are
			/// skipped.
			/// </summary>
			private object FindListItems()
			{
				if (parentValues == null)
				{
					return null;
				}

				foreach (object parent in parentValues)
				{
					if (parent is BindableObject bindable)
					{
						INameScope scope = NameScope.GetNameScope(bindable);
						object found = scope?.FindByName("ListItems");
						if (found != null)
						{
							return found;
						}
					}
				}

				// With no match, the command bindings are given a null source.
				return null;
			}
		}
	}
}
