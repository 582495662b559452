/*
 * Builds the visual for one row of a report list: a cell holding a one-row, four-column grid, with
 * one centered label per column showing a row object's StartDate, Sessionid, HandsCount and
 * Balance. LoadDataTemplate creates every element first, then sets up the grid's columns and row,
 * then wires each label's bindings and layout in column order. It ends by making the grid the
 * cell's view. Two of the bindings need converters fetched by resource key. Those lookups search
 * the new row's own elements and then the ancestor objects held in parentValues, so the call only
 * works when that array describes where the template lives.
 */
#pragma warning disable 1591

#pragma warning restore 1591
#pragma warning disable 1591

namespace CallaLio.Views.Career {
    
    
    public partial class Career : global::Xamarin.Forms.ContentPage {
        private sealed partial class ReportRowTemplate {
            /// <summary>
            /// Returns a new, unbound cell on each call, so every row gets its own grid and labels.
            /// The bindings carry no source of their own, so the values appear only once the list
            /// sets the cell's binding context to a row object exposing StartDate, Sessionid,
            /// HandsCount and Balance.
            /// </summary>
            internal object LoadDataTemplate() {
                // Each element is created and registered with its markup position so diagnostics
                // tools can map it back to the layout source. This registration does not affect
                // the layout itself.
                global::Xamarin.Forms.ColumnDefinition dateColumn;global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(dateColumn = new global::Xamarin.Forms.ColumnDefinition(), new global::System.Uri("D:\\Xamarin\\Projects\\CallaLio\\CallaLio\\CallaLio\\Views\\Career\\Career.xaml;assembly=D" +
                        "hanRummy.Android", global::System.UriKind.RelativeOrAbsolute), 320, 54);
                        global::Xamarin.Forms.ColumnDefinition sessionColumn;global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(sessionColumn = new global::Xamarin.Forms.ColumnDefinition(), new global::System.Uri("D:\\Xamarin\\Projects\\CallaLio\\CallaLio\\CallaLio\\Views\\Career\\Career.xaml;assembly=D" +
                        "hanRummy.Android", global::System.UriKind.RelativeOrAbsolute), 321, 54);
                        global::Xamarin.Forms.ColumnDefinition handsColumn;global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(handsColumn = new global::Xamarin.Forms.ColumnDefinition(), new global::System.Uri("D:\\Xamarin\\Projects\\CallaLio\\CallaLio\\CallaLio\\Views\\Career\\Career.xaml;assembly=D" +
                        "hanRummy.Android", global::System.UriKind.RelativeOrAbsolute), 322, 54);
                        global::Xamarin.Forms.ColumnDefinition balanceColumn;global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(balanceColumn = new global::Xamarin.Forms.ColumnDefinition(), new global::System.Uri("D:\\Xamarin\\Projects\\CallaLio\\CallaLio\\CallaLio\\Views\\Career\\Career.xaml;assembly=D" +
                        "hanRummy.Android", global::System.UriKind.RelativeOrAbsolute), 323, 54);
                        // The row height is read once from a static value each time a cell is
                        // built. Later changes to that value only affect cells created after the
                        // change, not rows already on screen.
                        double rowHeight =
#line 325 "D:\Xamarin\Projects\CallaLio\CallaLio\CallaLio\Views\Career\Career.xaml"
CallaLio.UtilityClasses.AnimationCLS.CareerRepoRowHeight;
// This single row is the only row definition, so every label ends up in row 0.
global::Xamarin.Forms.RowDefinition row;global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(row = new global::Xamarin.Forms.RowDefinition(), new global::System.Uri("D:\\Xamarin\\Projects\\CallaLio\\CallaLio\\CallaLio\\Views\\Career\\Career.xaml;assembly=D" +
                        "hanRummy.Android", global::System.UriKind.RelativeOrAbsolute), 326, 54);
                        // Lookup for the converter that formats the StartDate text. It is resolved
                        // later, once its key and lookup context are set.
                        global::Xamarin.Forms.Xaml.StaticResourceExtension dateConverterResource;global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(dateConverterResource = new global::Xamarin.Forms.Xaml.StaticResourceExtension(), new global::System.Uri("D:\\Xamarin\\Projects\\CallaLio\\CallaLio\\CallaLio\\Views\\Career\\Career.xaml;assembly=D" +
                        "hanRummy.Android", global::System.UriKind.RelativeOrAbsolute), 330, 56);
                        // The date binding is built in steps: its converter comes from the
                        // resource lookup, then its parameter and path are set, and only then is
                        // the binding produced.
                        global::Xamarin.Forms.Xaml.BindingExtension dateBindingExtension;global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(dateBindingExtension = new global::Xamarin.Forms.Xaml.BindingExtension(), new global::System.Uri("D:\\Xamarin\\Projects\\CallaLio\\CallaLio\\CallaLio\\Views\\Career\\Career.xaml;assembly=D" +
                        "hanRummy.Android", global::System.UriKind.RelativeOrAbsolute), 330, 56);
                        // Font sizes are copied from static values at build time. Date, session
                        // and balance use the size-12 value, while the hands label alone uses the
                        // size-14 value.
                        double dateFontSize =
#line 330 "D:\Xamarin\Projects\CallaLio\CallaLio\CallaLio\Views\Career\Career.xaml"
CallaLio.App.DefaultFontSize12;
// The labels are created now but only added to the grid after their bindings and grid positions
// are set, in column order 0 to 3.
global::Xamarin.Forms.Label dateLabel;global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(dateLabel = new global::Xamarin.Forms.Label(), new global::System.Uri("D:\\Xamarin\\Projects\\CallaLio\\CallaLio\\CallaLio\\Views\\Career\\Career.xaml;assembly=D" +
                        "hanRummy.Android", global::System.UriKind.RelativeOrAbsolute), 330, 50);
                        global::Xamarin.Forms.Xaml.BindingExtension sessionBindingExtension;global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(sessionBindingExtension = new global::Xamarin.Forms.Xaml.BindingExtension(), new global::System.Uri("D:\\Xamarin\\Projects\\CallaLio\\CallaLio\\CallaLio\\Views\\Career\\Career.xaml;assembly=D" +
                        "hanRummy.Android", global::System.UriKind.RelativeOrAbsolute), 332, 56);
                        double sessionFontSize =
#line 332 "D:\Xamarin\Projects\CallaLio\CallaLio\CallaLio\Views\Career\Career.xaml"
CallaLio.App.DefaultFontSize12;
global::Xamarin.Forms.Label sessionLabel;global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(sessionLabel = new global::Xamarin.Forms.Label(), new global::System.Uri("D:\\Xamarin\\Projects\\CallaLio\\CallaLio\\CallaLio\\Views\\Career\\Career.xaml;assembly=D" +
                        "hanRummy.Android", global::System.UriKind.RelativeOrAbsolute), 332, 50);
 global::Xamarin.Forms.Xaml.BindingExtension handsBindingExtension;global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(handsBindingExtension = new global::Xamarin.Forms.Xaml.BindingExtension(), new global::System.Uri("D:\\Xamarin\\Projects\\CallaLio\\CallaLio\\CallaLio\\Views\\Career\\Career.xaml;assembly=D" +
                        "hanRummy.Android", global::System.UriKind.RelativeOrAbsolute), 334, 56);
                        double handsFontSize =
#line 334 "D:\Xamarin\Projects\CallaLio\CallaLio\CallaLio\Views\Career\Career.xaml"
CallaLio.App.DefaultFontSize14;
global::Xamarin.Forms.Label handsLabel;global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(handsLabel = new global::Xamarin.Forms.Label(), new global::System.Uri("D:\\Xamarin\\Projects\\CallaLio\\CallaLio\\CallaLio\\Views\\Career\\Career.xaml;assembly=D" +
                        "hanRummy.Android", global::System.UriKind.RelativeOrAbsolute), 334, 50);
                        global::Xamarin.Forms.Xaml.BindingExtension balanceBindingExtension;global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(balanceBindingExtension = new global::Xamarin.Forms.Xaml.BindingExtension(), new global::System.Uri("D:\\Xamarin\\Projects\\CallaLio\\CallaLio\\CallaLio\\Views\\Career\\Career.xaml;assembly=D" +
                        "hanRummy.Android", global::System.UriKind.RelativeOrAbsolute), 337, 56);
                        global::Xamarin.Forms.Xaml.StaticResourceExtension balanceColorResource;global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(balanceColorResource = new global::Xamarin.Forms.Xaml.StaticResourceExtension(), new global::System.Uri("D:\\Xamarin\\Projects\\CallaLio\\CallaLio\\CallaLio\\Views\\Career\\Career.xaml;assembly=D" +
                        "hanRummy.Android", global::System.UriKind.RelativeOrAbsolute), 337, 105);
                        global::Xamarin.Forms.Xaml.BindingExtension balanceColorBindingExtension;global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(balanceColorBindingExtension = new global::Xamarin.Forms.Xaml.BindingExtension(), new global::System.Uri("D:\\Xamarin\\Projects\\CallaLio\\CallaLio\\CallaLio\\Views\\Career\\Career.xaml;assembly=D" +
                        "hanRummy.Android", global::System.UriKind.RelativeOrAbsolute), 337, 105);
                        double balanceFontSize =
#line 337 "D:\Xamarin\Projects\CallaLio\CallaLio\CallaLio\Views\Career\Career.xaml"
CallaLio.App.DefaultFontSize12;
global::Xamarin.Forms.Label balanceLabel;global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(balanceLabel = new global::Xamarin.Forms.Label(), new global::System.Uri("D:\\Xamarin\\Projects\\CallaLio\\CallaLio\\CallaLio\\Views\\Career\\Career.xaml;assembly=D" +
                        "hanRummy.Android", global::System.UriKind.RelativeOrAbsolute), 337, 50);
// The grid is the cell's only content. Its four columns split the row width, and each label sits
// in its own column.
global::Xamarin.Forms.Grid grid;global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(grid = new global::Xamarin.Forms.Grid(), new global::System.Uri("D:\\Xamarin\\Projects\\CallaLio\\CallaLio\\CallaLio\\Views\\Career\\Career.xaml;assembly=D" +
                        "hanRummy.Android", global::System.UriKind.RelativeOrAbsolute), 318, 46);
                        // The cell is both the returned object and the root of the row's element
                        // chain. It appears in each resource-lookup parent array right after the
                        // grid.
                        global::CallaLio.NativeControls.NativeViewCell cell;global::Xamarin.Forms.Xaml.Diagnostics.VisualDiagnostics.RegisterSourceInfo(cell = new global::CallaLio.NativeControls.NativeViewCell(), new global::System.Uri("D:\\Xamarin\\Projects\\CallaLio\\CallaLio\\CallaLio\\Views\\Career\\Career.xaml;assembly=D" +
                        "hanRummy.Android", global::System.UriKind.RelativeOrAbsolute), 316, 38);
                        // A fresh name scope per cell keeps names from one row separate from names
                        // in other rows. The same scope is handed to the value-target providers
                        // below as the reference provider.
                        global::Xamarin.Forms.Internals.NameScope nameScope = new global::Xamarin.Forms.Internals.NameScope();
                        global::Xamarin.Forms.Internals.NameScope.SetNameScope(cell, nameScope);
                        // Zero row spacing, column spacing and padding let the four columns cover
                        // the full cell with no gaps at the edges or between labels.
                        grid.SetValue(global::Xamarin.Forms.Grid.RowSpacingProperty, 0d);
                        grid.SetValue(global::Xamarin.Forms.Grid.ColumnSpacingProperty, 0d);
                        grid.SetValue(global::Xamarin.Forms.Layout.PaddingProperty, new global::Xamarin.Forms.Thickness(0d));
                        // All four columns use the same star weight, so each gets 25 of 100 parts,
                        // a quarter of the width. For example, a 360-unit-wide cell gives 90 units
                        // per column. Changing one weight would shift the widths of all the
                        // others.
                        dateColumn.SetValue(global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("25*"));
                        ((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.ColumnDefinition>)(grid.GetValue(global::Xamarin.Forms.Grid.ColumnDefinitionsProperty))).Add(dateColumn);
                        sessionColumn.SetValue(global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("25*"));
                        ((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.ColumnDefinition>)(grid.GetValue(global::Xamarin.Forms.Grid.ColumnDefinitionsProperty))).Add(sessionColumn);
                        handsColumn.SetValue(global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("25*"));
                        ((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.ColumnDefinition>)(grid.GetValue(global::Xamarin.Forms.Grid.ColumnDefinitionsProperty))).Add(handsColumn);
                        balanceColumn.SetValue(global::Xamarin.Forms.ColumnDefinition.WidthProperty, new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("25*"));
                        ((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.ColumnDefinition>)(grid.GetValue(global::Xamarin.Forms.Grid.ColumnDefinitionsProperty))).Add(balanceColumn);
                        // Casting a double to GridLength yields an absolute length, so the row has
                        // a fixed height in device-independent units rather than sizing to its
                        // content or sharing space by weight.
                        row.SetValue(global::Xamarin.Forms.RowDefinition.HeightProperty, (global::Xamarin.Forms.GridLength)rowHeight);
                        ((global::Xamarin.Forms.DefinitionCollection<global::Xamarin.Forms.RowDefinition>)(grid.GetValue(global::Xamarin.Forms.Grid.RowDefinitionsProperty))).Add(row);
            // The key selects which resource the lookup returns. If no resource with this key is
            // found along the element chain or in the application's resources, the lookup fails
            // with an exception while the cell is being built.
            dateConverterResource.Key = "ReportDateAndTime";global::Xamarin.Forms.Xaml.StaticResourceExtension dateConverterLookup = dateConverterResource;
            // A service provider is assembled for the lookup. It gives the lookup the target
            // object and property, a way to resolve references and types, and the markup position
            // for error reports.
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider dateServices = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider dateTargetServices = dateServices;global::System.Type dateTargetType = typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget);
                        int dateParentCount;
// The parent array starts with the nearest object and runs outward: the binding extension, the
// label, the grid, the cell, then the entries of parentValues copied after them. Its length is
// parentValues.Length plus 4. For example, with two ancestors it holds six entries, and the
// ancestors sit at positions 4 and 5. The resource lookup walks this chain in order, so a resource
// defined on a nearer element is found before an outer one.
object[] dateParents = new object[(dateParentCount = parentValues.Length) + 4]; System.Array.Copy(parentValues, 0, dateParents, 4, dateParentCount); dateParents[0] = dateBindingExtension; dateParents[1] = dateLabel; dateParents[2] = grid; dateParents[3] = cell;global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider dateTargetProvider = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(dateParents, typeof(global::Xamarin.Forms.Xaml.BindingExtension).GetProperty("Converter"), nameScope);object dateReferenceProvider = dateTargetProvider;dateTargetServices.Add(dateTargetType, dateTargetProvider);dateServices.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), dateReferenceProvider);global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider dateTypeServices = dateServices;global::System.Type dateResolverType = typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver);global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver dateNamespaces = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
// Prefix-to-namespace pairs let the type resolver turn prefixed type names into types. An empty
// prefix maps to the default forms namespace, and the other prefixes point at the app's own
// namespaces and a plugin assembly.
dateNamespaces.Add("", "http://xamarin.com/schemas/2014/forms");
dateNamespaces.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
dateNamespaces.Add("local", "clr-namespace:CallaLio.NativeControls");
dateNamespaces.Add("local11", "clr-namespace:CallaLio.UtilityClasses");
dateNamespaces.Add("microcharts", "clr-namespace:CallaLio.ViewModels.MicochartModel");
dateNamespaces.Add("localControl4", "clr-namespace:CallaLio.Views.Menu");
dateNamespaces.Add("abstractions", "clr-namespace:RoundedBoxView.Forms.Plugin.Abstractions;assembly=RoundedBoxView." +
                    "Forms.Plugin.Abstractions");
dateNamespaces.Add("i18n", "clr-namespace:CallaLio.LanguageHelpers");
dateNamespaces.Add("localApp", "clr-namespace:CallaLio");
// The type resolver searches the mapped namespaces, using the assembly that contains this template
// type for namespace mappings that name no assembly.
dateTypeServices.Add(dateResolverType, new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(dateNamespaces, global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(global::CallaLio.Views.Career.Career.ReportRowTemplate)).Assembly));
                        // The position given here is reported if the lookup fails, so an error
                        // points at the date converter's place in the layout.
                        dateServices.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider(new global::Xamarin.Forms.Xaml.XmlLineInfo(330, 56)));
// The lookup returns the resource object stored under the key. The next line casts it to
// IValueConverter, so a resource of any other type makes building the cell throw an invalid cast
// exception.
object dateConverter = ((global::Xamarin.Forms.Xaml.IMarkupExtension)(dateConverterLookup)).ProvideValue(dateServices);
// The converter must be assigned before the binding is produced, because the binding is built from
// the extension's current property values at that moment.
dateBindingExtension.Converter = (global::Xamarin.Forms.IValueConverter)dateConverter;
// This fixed parameter is passed to the date converter on every conversion along with the
// StartDate value. Its meaning is decided by that converter.
dateBindingExtension.ConverterParameter =
#line 330 "D:\Xamarin\Projects\CallaLio\CallaLio\CallaLio\Views\Career\Career.xaml"
"Date";

// Producing the binding needs no services, so null is passed. The resulting binding reads
// StartDate from the cell's binding context and runs it through the converter.
dateBindingExtension.Path = "StartDate";global::Xamarin.Forms.BindingBase dateBinding = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)(dateBindingExtension)).ProvideValue(null);
            // The label's text follows the bound value. When the binding context changes, for
            // example when a list recycles the cell for another row, the text updates.
            dateLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, dateBinding);
            // All four channels at 1 make opaque white. Date, session and hands labels use this
            // fixed color. The balance label instead binds its color, so it varies per row.
            dateLabel.SetValue(global::Xamarin.Forms.Label.TextColorProperty, new global::Xamarin.Forms.Color(1d, 1d, 1d, 1d));
            // The row and column values are attached grid properties. They take effect once the
            // label is added to the grid's children.
            dateLabel.SetValue(global::Xamarin.Forms.Grid.RowProperty, 0);
            dateLabel.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 0);
            // Both alignments are centered for every label, so text sits in the middle of its
            // quarter-width column whatever its length.
            dateLabel.SetValue(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center"));
            dateLabel.SetValue(global::Xamarin.Forms.Label.VerticalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center"));
            dateLabel.SetValue(global::Xamarin.Forms.Label.FontSizeProperty,
#line 330 "D:\Xamarin\Projects\CallaLio\CallaLio\CallaLio\Views\Career\Career.xaml"
dateFontSize);

((global::System.Collections.Generic.ICollection<global::Xamarin.Forms.View>)(grid.Children)).Add(dateLabel);
// Binds the label text straight to Sessionid with no converter or format, so the value is shown in
// its plain text form.
sessionBindingExtension.Path = "Sessionid";global::Xamarin.Forms.BindingBase sessionBinding = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)(sessionBindingExtension)).ProvideValue(null);
            sessionLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, sessionBinding);
            sessionLabel.SetValue(global::Xamarin.Forms.Label.TextColorProperty, new global::Xamarin.Forms.Color(1d, 1d, 1d, 1d));
            sessionLabel.SetValue(global::Xamarin.Forms.Grid.RowProperty, 0);
            sessionLabel.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 1);
            sessionLabel.SetValue(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center"));
            sessionLabel.SetValue(global::Xamarin.Forms.Label.VerticalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center"));
            sessionLabel.SetValue(global::Xamarin.Forms.Label.FontSizeProperty,
#line 332 "D:\Xamarin\Projects\CallaLio\CallaLio\CallaLio\Views\Career\Career.xaml"
sessionFontSize);

((global::System.Collections.Generic.ICollection<global::Xamarin.Forms.View>)(grid.Children)).Add(sessionLabel);
// HandsCount is also bound without conversion, but this label's font size comes from the larger
// size-14 value.
handsBindingExtension.Path = "HandsCount";global::Xamarin.Forms.BindingBase handsBinding = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)(handsBindingExtension)).ProvideValue(null);
            handsLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, handsBinding);
            handsLabel.SetValue(global::Xamarin.Forms.Label.TextColorProperty, new global::Xamarin.Forms.Color(1d, 1d, 1d, 1d));
            handsLabel.SetValue(global::Xamarin.Forms.Grid.RowProperty, 0);
            handsLabel.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 2);
            handsLabel.SetValue(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center"));
            handsLabel.SetValue(global::Xamarin.Forms.Label.VerticalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center"));
            handsLabel.SetValue(global::Xamarin.Forms.Label.FontSizeProperty,
#line 334 "D:\Xamarin\Projects\CallaLio\CallaLio\CallaLio\Views\Career\Career.xaml"
handsFontSize);

((global::System.Collections.Generic.ICollection<global::Xamarin.Forms.View>)(grid.Children)).Add(handsLabel);
balanceBindingExtension.StringFormat = "{0:n0}";
// This first Balance binding drives only the label's text. A second binding on the same property
// drives its color.
balanceBindingExtension.Path = "Balance";global::Xamarin.Forms.BindingBase balanceBinding = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)(balanceBindingExtension)).ProvideValue(null);
            balanceLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, balanceBinding);
// A second resource lookup fetches the converter that turns the Balance value into a text color.
// If the key is missing, the same lookup failure as for the date converter applies.
balanceColorResource.Key = "ReportChipsColor";global::Xamarin.Forms.Xaml.StaticResourceExtension balanceColorLookup = balanceColorResource;
            global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider balanceServices = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider balanceTargetServices = balanceServices;global::System.Type balanceTargetType = typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget);
                        int balanceParentCount;
// This parent array mirrors the date one but begins with the color binding extension and the
// balance label. The grid, the cell and parentValues follow in the same order, so both lookups
// search the same outer chain.
object[] balanceParents = new object[(balanceParentCount = parentValues.Length) + 4]; System.Array.Copy(parentValues, 0, balanceParents, 4, balanceParentCount); balanceParents[0] = balanceColorBindingExtension; balanceParents[1] = balanceLabel; balanceParents[2] = grid; balanceParents[3] = cell;global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider balanceTargetProvider = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(balanceParents, typeof(global::Xamarin.Forms.Xaml.BindingExtension).GetProperty("Converter"), nameScope);object balanceReferenceProvider = balanceTargetProvider;balanceTargetServices.Add(balanceTargetType, balanceTargetProvider);balanceServices.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), balanceReferenceProvider);global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider balanceTypeServices = balanceServices;global::System.Type balanceResolverType = typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver);global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver balanceNamespaces = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
balanceNamespaces.Add("", "http://xamarin.com/schemas/2014/forms");
balanceNamespaces.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
balanceNamespaces.Add("local", "clr-namespace:CallaLio.NativeControls");
balanceNamespaces.Add("local11", "clr-namespace:CallaLio.UtilityClasses");
balanceNamespaces.Add("microcharts", "clr-namespace:CallaLio.ViewModels.MicochartModel");
balanceNamespaces.Add("localControl4", "clr-namespace:CallaLio.Views.Menu");
balanceNamespaces.Add("abstractions", "clr-namespace:RoundedBoxView.Forms.Plugin.Abstractions;assembly=RoundedBoxView." +
                    "Forms.Plugin.Abstractions");
balanceNamespaces.Add("i18n", "clr-namespace:CallaLio.LanguageHelpers");
balanceNamespaces.Add("localApp", "clr-namespace:CallaLio");
balanceTypeServices.Add(balanceResolverType, new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(balanceNamespaces, global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(global::CallaLio.Views.Career.Career.ReportRowTemplate)).Assembly));
                        balanceServices.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider(new global::Xamarin.Forms.Xaml.XmlLineInfo(337, 105)));
// The result is cast to a value converter on the next line, so the resource under this key has to
// implement IValueConverter.
object balanceColorConverter = ((global::Xamarin.Forms.Xaml.IMarkupExtension)(balanceColorLookup)).ProvideValue(balanceServices);
            balanceColorBindingExtension.Converter = (global::Xamarin.Forms.IValueConverter)balanceColorConverter;
            // Binding the same Balance value a second time keeps text and color separate: the
            // number is formatted for display, and the converter output sets the color.
            balanceColorBindingExtension.Path = "Balance";global::Xamarin.Forms.BindingBase balanceColorBinding = ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)(balanceColorBindingExtension)).ProvideValue(null);
            // Because the text color is bound rather than fixed, the balance color can differ from
            // row to row. It updates whenever the binding context or Balance changes.
            balanceLabel.SetBinding(global::Xamarin.Forms.Label.TextColorProperty, balanceColorBinding);
            balanceLabel.SetValue(global::Xamarin.Forms.Grid.RowProperty, 0);
            balanceLabel.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 3);
            balanceLabel.SetValue(global::Xamarin.Forms.Label.HorizontalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center"));
            balanceLabel.SetValue(global::Xamarin.Forms.Label.VerticalTextAlignmentProperty, new global::Xamarin.Forms.TextAlignmentConverter().ConvertFromInvariantString("Center"));
            balanceLabel.SetValue(global::Xamarin.Forms.Label.FontSizeProperty,
#line 337 "D:\Xamarin\Projects\CallaLio\CallaLio\CallaLio\Views\Career\Career.xaml"
balanceFontSize);

((global::System.Collections.Generic.ICollection<global::Xamarin.Forms.View>)(grid.Children)).Add(balanceLabel);
// The grid becomes the cell's content only after all four labels are added, so the returned cell
// is fully assembled.
cell.View = grid;

#line default
// The caller receives the cell with its bindings in place but no binding context set. Showing data
// is left to the list that hosts it.
return cell;
            }
        }
    }
}

#pragma warning restore 1591
