#pragma warning disable 108 // new keyword hiding
#pragma warning disable 114 // new keyword hiding
namespace Bills.App.Bills_App_XamlTypeInfo
{
    internal partial class XamlTypeInfoProvider
    {
        private Microsoft.UI.Xaml.Markup.IXamlType CreateXamlType(int typeIndex)
        {
            global::Microsoft.UI.Xaml.Markup.IXamlType xamlType = null;
            string typeName = _typeNameTable[typeIndex];
            global::System.Type userType = _typeTable[typeIndex];

            switch (typeIndex)
            {
                case 0:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.ResourceDictionary"));
                    ((XamlUserType)xamlType).Activator = new Activator(Activate_0_XamlControlsResources);
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_0_XamlControlsResources);
                    ((XamlUserType)xamlType).DictionaryAdd = new AddToDictionary(MapAdd_0_XamlControlsResources);
                      ((XamlUserType)xamlType).AddMemberName("UseCompactResources");
                    break;
                case 1:
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                case 2:
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                case 3:
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                case 4:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    ((XamlUserType)xamlType).Activator = new Activator(Activate_4_Avatar);
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_4_Avatar);
                      ((XamlUserType)xamlType).AddMemberName("Size");
                      ((XamlUserType)xamlType).AddMemberName("Text");
                      ((XamlUserType)xamlType).AddMemberName("ColorHex");
                      ((XamlUserType)xamlType).AddMemberName("ImageBytes");
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 5:
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                case 6:
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                case 7:
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                case 8:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.Array"));
                    ((XamlUserType)xamlType).SetIsReturnTypeStub();
                    break;
                case 9:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Object"));
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_9_Array);
                    break;
                case 10:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.ValueType"));
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_10_Byte);
                    break;
                case 11:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Object"));
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_11_ValueType);
                    break;
                case 12:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    ((XamlUserType)xamlType).Activator = new Activator(Activate_12_CompanyHeaderCard);
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_12_CompanyHeaderCard);
                      ((XamlUserType)xamlType).AddMemberName("Company");
                      ((XamlUserType)xamlType).AddMemberName("IsInline");
                      ((XamlUserType)xamlType).AddMemberName("ShowDemoBadge");
                      ((XamlUserType)xamlType).AddMemberName("OpensSwitcher");
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 13:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Object"));
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_13_Company);
                    ((XamlUserType)xamlType).SetIsReturnTypeStub();
                    break;
                case 14:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    ((XamlUserType)xamlType).Activator = new Activator(Activate_14_CompanySwitcherFlyout);
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_14_CompanySwitcherFlyout);
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 15:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    ((XamlUserType)xamlType).Activator = new Activator(Activate_15_EmptyState);
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_15_EmptyState);
                      ((XamlUserType)xamlType).AddMemberName("Glyph");
                      ((XamlUserType)xamlType).AddMemberName("Title");
                      ((XamlUserType)xamlType).AddMemberName("Message");
                      ((XamlUserType)xamlType).AddMemberName("ButtonText");
                      ((XamlUserType)xamlType).AddMemberName("Command");
                      ((XamlUserType)xamlType).AddMemberName("CommandParameter");
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 16:
                    xamlType = new XamlUserType(this, typeName, userType, null);
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_16_ICommand);
                    ((XamlUserType)xamlType).SetIsReturnTypeStub();
                    break;
                case 17:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    ((XamlUserType)xamlType).Activator = new Activator(Activate_17_FilterChips);
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_17_FilterChips);
                      ((XamlUserType)xamlType).AddMemberName("ItemsSource");
                      ((XamlUserType)xamlType).AddMemberName("SelectedKey");
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 18:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    ((XamlUserType)xamlType).Activator = new Activator(Activate_18_FormDateRow);
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_18_FormDateRow);
                      ((XamlUserType)xamlType).AddMemberName("Label");
                      ((XamlUserType)xamlType).AddMemberName("Date");
                      ((XamlUserType)xamlType).AddMemberName("DateTimeValue");
                      ((XamlUserType)xamlType).AddMemberName("LocaleName");
                      ((XamlUserType)xamlType).AddMemberName("PlaceholderText");
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 19:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.ValueType"));
                    ((XamlUserType)xamlType).SetBoxedType(GetXamlTypeByName("System.DateTimeOffset"));
                    ((XamlUserType)xamlType).BoxInstance = new BoxInstanceMethod(((XamlUserType)xamlType).BoxType<global::System.DateTimeOffset>);
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_19_Nullable);
                    ((XamlUserType)xamlType).SetIsReturnTypeStub();
                    break;
                case 20:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.ValueType"));
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_20_DateTimeOffset);
                    break;
                case 21:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.ValueType"));
                    ((XamlUserType)xamlType).SetBoxedType(GetXamlTypeByName("System.DateTime"));
                    ((XamlUserType)xamlType).BoxInstance = new BoxInstanceMethod(((XamlUserType)xamlType).BoxType<global::System.DateTime>);
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_21_Nullable);
                    ((XamlUserType)xamlType).SetIsReturnTypeStub();
                    break;
                case 22:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.ValueType"));
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_22_DateTime);
                    break;
                case 23:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    ((XamlUserType)xamlType).Activator = new Activator(Activate_23_FormMultilineRow);
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_23_FormMultilineRow);
                      ((XamlUserType)xamlType).AddMemberName("Text");
                      ((XamlUserType)xamlType).AddMemberName("PlaceholderText");
                      ((XamlUserType)xamlType).AddMemberName("MinBoxHeight");
                      ((XamlUserType)xamlType).AddMemberName("TextBox");
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 24:
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                case 25:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    ((XamlUserType)xamlType).Activator = new Activator(Activate_25_FormPhotoRow);
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_25_FormPhotoRow);
                      ((XamlUserType)xamlType).AddMemberName("ImageBytes");
                      ((XamlUserType)xamlType).AddMemberName("Transform");
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 26:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.MulticastDelegate"));
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_26_Func);
                    ((XamlUserType)xamlType).SetIsReturnTypeStub();
                    break;
                case 27:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.Delegate"));
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_27_MulticastDelegate);
                    break;
                case 28:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Object"));
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_28_Delegate);
                    break;
                case 29:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    ((XamlUserType)xamlType).Activator = new Activator(Activate_29_FormPushRow);
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_29_FormPushRow);
                      ((XamlUserType)xamlType).AddMemberName("Title");
                      ((XamlUserType)xamlType).AddMemberName("Subtitle");
                      ((XamlUserType)xamlType).AddMemberName("Value");
                      ((XamlUserType)xamlType).AddMemberName("IsError");
                      ((XamlUserType)xamlType).AddMemberName("Command");
                      ((XamlUserType)xamlType).AddMemberName("CommandParameter");
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 30:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    ((XamlUserType)xamlType).Activator = new Activator(Activate_30_FormReadOnlyRow);
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_30_FormReadOnlyRow);
                      ((XamlUserType)xamlType).AddMemberName("Label");
                      ((XamlUserType)xamlType).AddMemberName("Value");
                      ((XamlUserType)xamlType).AddMemberName("ValueBrush");
                      ((XamlUserType)xamlType).AddMemberName("ValueBrushKey");
                      ((XamlUserType)xamlType).AddMemberName("IsTabular");
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 31:
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                case 32:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    ((XamlUserType)xamlType).Activator = new Activator(Activate_32_FormTextRow);
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_32_FormTextRow);
                      ((XamlUserType)xamlType).AddMemberName("Label");
                      ((XamlUserType)xamlType).AddMemberName("Text");
                      ((XamlUserType)xamlType).AddMemberName("PlaceholderText");
                      ((XamlUserType)xamlType).AddMemberName("TrailingText");
                      ((XamlUserType)xamlType).AddMemberName("IsReadOnly");
                      ((XamlUserType)xamlType).AddMemberName("InputScopeName");
                      ((XamlUserType)xamlType).AddMemberName("TextBox");
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 33:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    ((XamlUserType)xamlType).Activator = new Activator(Activate_33_FormToggleRow);
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_33_FormToggleRow);
                      ((XamlUserType)xamlType).AddMemberName("Title");
                      ((XamlUserType)xamlType).AddMemberName("Subtitle");
                      ((XamlUserType)xamlType).AddMemberName("IsOn");
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 34:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    ((XamlUserType)xamlType).Activator = new Activator(Activate_34_FormValueRow);
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_34_FormValueRow);
                      ((XamlUserType)xamlType).AddMemberName("Label");
                      ((XamlUserType)xamlType).AddMemberName("Text");
                      ((XamlUserType)xamlType).AddMemberName("PlaceholderText");
                      ((XamlUserType)xamlType).AddMemberName("IsReadOnly");
                      ((XamlUserType)xamlType).AddMemberName("InputScopeName");
                      ((XamlUserType)xamlType).AddMemberName("TextBox");
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 35:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    ((XamlUserType)xamlType).Activator = new Activator(Activate_35_SectionHeader);
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_35_SectionHeader);
                      ((XamlUserType)xamlType).AddMemberName("Text");
                      ((XamlUserType)xamlType).AddMemberName("Trailing");
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 36:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    ((XamlUserType)xamlType).Activator = new Activator(Activate_36_StatsCard);
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_36_StatsCard);
                      ((XamlUserType)xamlType).AddMemberName("Title");
                      ((XamlUserType)xamlType).AddMemberName("ItemsSource");
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 37:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    ((XamlUserType)xamlType).Activator = new Activator(Activate_37_StatusDot);
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_37_StatusDot);
                      ((XamlUserType)xamlType).AddMemberName("State");
                      ((XamlUserType)xamlType).AddMemberName("Diameter");
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 38:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.Enum"));
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_38_InvoiceState);
                    ((XamlUserType)xamlType).AddEnumValue("Paid", global::Bills.Core.Models.InvoiceState.Paid);
                    ((XamlUserType)xamlType).AddEnumValue("Unpaid", global::Bills.Core.Models.InvoiceState.Unpaid);
                    ((XamlUserType)xamlType).AddEnumValue("Overdue", global::Bills.Core.Models.InvoiceState.Overdue);
                    ((XamlUserType)xamlType).AddEnumValue("Refunded", global::Bills.Core.Models.InvoiceState.Refunded);
                    ((XamlUserType)xamlType).AddEnumValue("Voided", global::Bills.Core.Models.InvoiceState.Voided);
                    break;
                case 39:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.ValueType"));
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_39_Enum);
                    break;
                case 40:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    ((XamlUserType)xamlType).Activator = new Activator(Activate_40_StatusPill);
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_40_StatusPill);
                      ((XamlUserType)xamlType).AddMemberName("State");
                      ((XamlUserType)xamlType).AddMemberName("Compact");
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 41:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    ((XamlUserType)xamlType).Activator = new Activator(Activate_41_ToastHost);
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_41_ToastHost);
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 42:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    ((XamlUserType)xamlType).Activator = new Activator(Activate_42_TwoPaneLayout);
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_42_TwoPaneLayout);
                      ((XamlUserType)xamlType).AddMemberName("ListPane");
                      ((XamlUserType)xamlType).AddMemberName("DetailPane");
                      ((XamlUserType)xamlType).AddMemberName("ListPaneWidth");
                      ((XamlUserType)xamlType).AddMemberName("CompactWidth");
                      ((XamlUserType)xamlType).AddMemberName("ShowDetail");
                      ((XamlUserType)xamlType).AddMemberName("IsCompact");
                      ((XamlUserType)xamlType).AddMemberName("BackText");
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 43:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.ValueType"));
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_43_Thickness);
                      ((XamlUserType)xamlType).AddMemberName("Left");
                      ((XamlUserType)xamlType).AddMemberName("Top");
                      ((XamlUserType)xamlType).AddMemberName("Right");
                      ((XamlUserType)xamlType).AddMemberName("Bottom");
                    break;
                case 44:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.ValueType"));
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_44_Color);
                      ((XamlUserType)xamlType).AddMemberName("A");
                      ((XamlUserType)xamlType).AddMemberName("R");
                      ((XamlUserType)xamlType).AddMemberName("G");
                      ((XamlUserType)xamlType).AddMemberName("B");
                    break;
                case 45:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.ValueType"));
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_45_CornerRadius);
                      ((XamlUserType)xamlType).AddMemberName("TopLeft");
                      ((XamlUserType)xamlType).AddMemberName("TopRight");
                      ((XamlUserType)xamlType).AddMemberName("BottomRight");
                      ((XamlUserType)xamlType).AddMemberName("BottomLeft");
                    break;
                case 46:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Object"));
                    ((XamlUserType)xamlType).Activator = new Activator(Activate_46_BoolToVisibilityConverter);
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_46_BoolToVisibilityConverter);
                      ((XamlUserType)xamlType).AddMemberName("Invert");
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 47:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Object"));
                    ((XamlUserType)xamlType).Activator = new Activator(Activate_47_InverseBoolConverter);
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_47_InverseBoolConverter);
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 48:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Object"));
                    ((XamlUserType)xamlType).Activator = new Activator(Activate_48_NullToVisibilityConverter);
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_48_NullToVisibilityConverter);
                      ((XamlUserType)xamlType).AddMemberName("Invert");
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 49:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Object"));
                    ((XamlUserType)xamlType).Activator = new Activator(Activate_49_StringNotEmptyToVisibilityConverter);
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_49_StringNotEmptyToVisibilityConverter);
                      ((XamlUserType)xamlType).AddMemberName("Invert");
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 50:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Object"));
                    ((XamlUserType)xamlType).Activator = new Activator(Activate_50_HexToBrushConverter);
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_50_HexToBrushConverter);
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 51:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Object"));
                    ((XamlUserType)xamlType).Activator = new Activator(Activate_51_UppercaseConverter);
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_51_UppercaseConverter);
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 52:
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                case 53:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Page"));
                    ((XamlUserType)xamlType).Activator = new Activator(Activate_53_ShellPage);
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_53_ShellPage);
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 54:
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                case 55:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Window"));
                    ((XamlUserType)xamlType).Activator = new Activator(Activate_55_MainWindow);
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_55_MainWindow);
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 56:
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                case 57:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ContentControl"));
                    ((XamlUserType)xamlType).Activator = new Activator(Activate_57_NavigationView);
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_57_NavigationView);
                      ((XamlUserType)xamlType).AddMemberName("PaneDisplayMode");
                      ((XamlUserType)xamlType).AddMemberName("CompactModeThresholdWidth");
                      ((XamlUserType)xamlType).AddMemberName("ExpandedModeThresholdWidth");
                      ((XamlUserType)xamlType).AddMemberName("OpenPaneLength");
                      ((XamlUserType)xamlType).AddMemberName("IsSettingsVisible");
                      ((XamlUserType)xamlType).AddMemberName("IsBackButtonVisible");
                      ((XamlUserType)xamlType).AddMemberName("IsPaneToggleButtonVisible");
                      ((XamlUserType)xamlType).AddMemberName("IsTitleBarAutoPaddingEnabled");
                      ((XamlUserType)xamlType).AddMemberName("AlwaysShowHeader");
                      ((XamlUserType)xamlType).AddMemberName("SelectionFollowsFocus");
                      ((XamlUserType)xamlType).AddMemberName("PaneHeader");
                      ((XamlUserType)xamlType).AddMemberName("MenuItems");
                      ((XamlUserType)xamlType).AddMemberName("PaneFooter");
                      ((XamlUserType)xamlType).AddMemberName("AutoSuggestBox");
                      ((XamlUserType)xamlType).AddMemberName("CompactPaneLength");
                      ((XamlUserType)xamlType).AddMemberName("ContentOverlay");
                      ((XamlUserType)xamlType).AddMemberName("DisplayMode");
                      ((XamlUserType)xamlType).AddMemberName("FooterMenuItems");
                      ((XamlUserType)xamlType).AddMemberName("FooterMenuItemsSource");
                      ((XamlUserType)xamlType).AddMemberName("Header");
                      ((XamlUserType)xamlType).AddMemberName("HeaderTemplate");
                      ((XamlUserType)xamlType).AddMemberName("IsBackEnabled");
                      ((XamlUserType)xamlType).AddMemberName("IsPaneOpen");
                      ((XamlUserType)xamlType).AddMemberName("IsPaneVisible");
                      ((XamlUserType)xamlType).AddMemberName("MenuItemContainerStyle");
                      ((XamlUserType)xamlType).AddMemberName("MenuItemContainerStyleSelector");
                      ((XamlUserType)xamlType).AddMemberName("MenuItemTemplate");
                      ((XamlUserType)xamlType).AddMemberName("MenuItemTemplateSelector");
                      ((XamlUserType)xamlType).AddMemberName("MenuItemsSource");
                      ((XamlUserType)xamlType).AddMemberName("OverflowLabelMode");
                      ((XamlUserType)xamlType).AddMemberName("PaneCustomContent");
                      ((XamlUserType)xamlType).AddMemberName("PaneTitle");
                      ((XamlUserType)xamlType).AddMemberName("PaneToggleButtonStyle");
                      ((XamlUserType)xamlType).AddMemberName("SelectedItem");
                      ((XamlUserType)xamlType).AddMemberName("SettingsItem");
                      ((XamlUserType)xamlType).AddMemberName("ShoulderNavigationEnabled");
                      ((XamlUserType)xamlType).AddMemberName("TemplateSettings");
                    break;
                case 58:
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                case 59:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.Enum"));
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_59_NavigationViewPaneDisplayMode);
                    ((XamlUserType)xamlType).AddEnumValue("Auto", global::Microsoft.UI.Xaml.Controls.NavigationViewPaneDisplayMode.Auto);
                    ((XamlUserType)xamlType).AddEnumValue("Left", global::Microsoft.UI.Xaml.Controls.NavigationViewPaneDisplayMode.Left);
                    ((XamlUserType)xamlType).AddEnumValue("Top", global::Microsoft.UI.Xaml.Controls.NavigationViewPaneDisplayMode.Top);
                    ((XamlUserType)xamlType).AddEnumValue("LeftCompact", global::Microsoft.UI.Xaml.Controls.NavigationViewPaneDisplayMode.LeftCompact);
                    ((XamlUserType)xamlType).AddEnumValue("LeftMinimal", global::Microsoft.UI.Xaml.Controls.NavigationViewPaneDisplayMode.LeftMinimal);
                    break;
                case 60:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.Enum"));
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_60_NavigationViewBackButtonVisible);
                    ((XamlUserType)xamlType).AddEnumValue("Collapsed", global::Microsoft.UI.Xaml.Controls.NavigationViewBackButtonVisible.Collapsed);
                    ((XamlUserType)xamlType).AddEnumValue("Visible", global::Microsoft.UI.Xaml.Controls.NavigationViewBackButtonVisible.Visible);
                    ((XamlUserType)xamlType).AddEnumValue("Auto", global::Microsoft.UI.Xaml.Controls.NavigationViewBackButtonVisible.Auto);
                    break;
                case 61:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.Enum"));
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_61_NavigationViewSelectionFollowsFocus);
                    ((XamlUserType)xamlType).AddEnumValue("Disabled", global::Microsoft.UI.Xaml.Controls.NavigationViewSelectionFollowsFocus.Disabled);
                    ((XamlUserType)xamlType).AddEnumValue("Enabled", global::Microsoft.UI.Xaml.Controls.NavigationViewSelectionFollowsFocus.Enabled);
                    break;
                case 62:
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                case 63:
                    xamlType = new XamlUserType(this, typeName, userType, null);
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_63_IList);
                    ((XamlUserType)xamlType).CollectionAdd = new AddToCollection(VectorAdd_63_IList);
                    ((XamlUserType)xamlType).SetIsReturnTypeStub();
                    break;
                case 64:
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                case 65:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.Enum"));
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_65_NavigationViewDisplayMode);
                    ((XamlUserType)xamlType).AddEnumValue("Minimal", global::Microsoft.UI.Xaml.Controls.NavigationViewDisplayMode.Minimal);
                    ((XamlUserType)xamlType).AddEnumValue("Compact", global::Microsoft.UI.Xaml.Controls.NavigationViewDisplayMode.Compact);
                    ((XamlUserType)xamlType).AddEnumValue("Expanded", global::Microsoft.UI.Xaml.Controls.NavigationViewDisplayMode.Expanded);
                    break;
                case 66:
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                case 67:
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                case 68:
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                case 69:
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                case 70:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.Enum"));
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_70_NavigationViewOverflowLabelMode);
                    ((XamlUserType)xamlType).AddEnumValue("MoreLabel", global::Microsoft.UI.Xaml.Controls.NavigationViewOverflowLabelMode.MoreLabel);
                    ((XamlUserType)xamlType).AddEnumValue("NoLabel", global::Microsoft.UI.Xaml.Controls.NavigationViewOverflowLabelMode.NoLabel);
                    break;
                case 71:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.Enum"));
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_71_NavigationViewShoulderNavigationEnabled);
                    ((XamlUserType)xamlType).AddEnumValue("WhenSelectionFollowsFocus", global::Microsoft.UI.Xaml.Controls.NavigationViewShoulderNavigationEnabled.WhenSelectionFollowsFocus);
                    ((XamlUserType)xamlType).AddEnumValue("Always", global::Microsoft.UI.Xaml.Controls.NavigationViewShoulderNavigationEnabled.Always);
                    ((XamlUserType)xamlType).AddEnumValue("Never", global::Microsoft.UI.Xaml.Controls.NavigationViewShoulderNavigationEnabled.Never);
                    break;
                case 72:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.DependencyObject"));
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_72_NavigationViewTemplateSettings);
                    ((XamlUserType)xamlType).SetIsReturnTypeStub();
                    break;
                case 73:
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                case 74:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationViewItemBase"));
                    ((XamlUserType)xamlType).Activator = new Activator(Activate_74_NavigationViewItem);
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_74_NavigationViewItem);
                      ((XamlUserType)xamlType).AddMemberName("Icon");
                      ((XamlUserType)xamlType).AddMemberName("CompactPaneLength");
                      ((XamlUserType)xamlType).AddMemberName("HasUnrealizedChildren");
                      ((XamlUserType)xamlType).AddMemberName("InfoBadge");
                      ((XamlUserType)xamlType).AddMemberName("IsChildSelected");
                      ((XamlUserType)xamlType).AddMemberName("IsExpanded");
                      ((XamlUserType)xamlType).AddMemberName("MenuItems");
                      ((XamlUserType)xamlType).AddMemberName("MenuItemsSource");
                      ((XamlUserType)xamlType).AddMemberName("SelectsOnInvoked");
                    break;
                case 75:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ContentControl"));
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_75_NavigationViewItemBase);
                      ((XamlUserType)xamlType).AddMemberName("IsSelected");
                    break;
                case 76:
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                case 77:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Control"));
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_77_InfoBadge);
                    ((XamlUserType)xamlType).SetIsReturnTypeStub();
                    break;
                case 78:
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                case 79:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    ((XamlUserType)xamlType).Activator = new Activator(Activate_79_CustomerDetailView);
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_79_CustomerDetailView);
                      ((XamlUserType)xamlType).AddMemberName("ViewModel");
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 80:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("CommunityToolkit.Mvvm.ComponentModel.ObservableObject"));
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_80_CustomerDetailViewModel);
                    ((XamlUserType)xamlType).SetIsReturnTypeStub();
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 81:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Object"));
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_81_ObservableObject);
                    break;
                case 82:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Control"));
                    ((XamlUserType)xamlType).Activator = new Activator(Activate_82_InfoBar);
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_82_InfoBar);
                      ((XamlUserType)xamlType).SetContentPropertyName("Microsoft.UI.Xaml.Controls.InfoBar.Content");
                      ((XamlUserType)xamlType).AddMemberName("Content");
                      ((XamlUserType)xamlType).AddMemberName("Severity");
                      ((XamlUserType)xamlType).AddMemberName("IsOpen");
                      ((XamlUserType)xamlType).AddMemberName("IsClosable");
                      ((XamlUserType)xamlType).AddMemberName("ActionButton");
                      ((XamlUserType)xamlType).AddMemberName("CloseButtonCommand");
                      ((XamlUserType)xamlType).AddMemberName("CloseButtonCommandParameter");
                      ((XamlUserType)xamlType).AddMemberName("CloseButtonStyle");
                      ((XamlUserType)xamlType).AddMemberName("ContentTemplate");
                      ((XamlUserType)xamlType).AddMemberName("IconSource");
                      ((XamlUserType)xamlType).AddMemberName("IsIconVisible");
                      ((XamlUserType)xamlType).AddMemberName("Message");
                      ((XamlUserType)xamlType).AddMemberName("TemplateSettings");
                      ((XamlUserType)xamlType).AddMemberName("Title");
                    break;
                case 83:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.Enum"));
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_83_InfoBarSeverity);
                    ((XamlUserType)xamlType).AddEnumValue("Informational", global::Microsoft.UI.Xaml.Controls.InfoBarSeverity.Informational);
                    ((XamlUserType)xamlType).AddEnumValue("Success", global::Microsoft.UI.Xaml.Controls.InfoBarSeverity.Success);
                    ((XamlUserType)xamlType).AddEnumValue("Warning", global::Microsoft.UI.Xaml.Controls.InfoBarSeverity.Warning);
                    ((XamlUserType)xamlType).AddEnumValue("Error", global::Microsoft.UI.Xaml.Controls.InfoBarSeverity.Error);
                    break;
                case 84:
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                case 85:
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                case 86:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.DependencyObject"));
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_86_InfoBarTemplateSettings);
                    ((XamlUserType)xamlType).SetIsReturnTypeStub();
                    break;
                case 87:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ContentDialog"));
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_87_CustomerEditorDialog);
                      ((XamlUserType)xamlType).AddMemberName("ViewModel");
                      ((XamlUserType)xamlType).AddMemberName("SavedCustomer");
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 88:
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                case 89:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("CommunityToolkit.Mvvm.ComponentModel.ObservableObject"));
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_89_CustomerEditorViewModel);
                    ((XamlUserType)xamlType).SetIsReturnTypeStub();
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 90:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Object"));
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_90_Customer);
                    ((XamlUserType)xamlType).SetIsReturnTypeStub();
                    break;
                case 91:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Page"));
                    ((XamlUserType)xamlType).Activator = new Activator(Activate_91_CustomersPage);
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_91_CustomersPage);
                      ((XamlUserType)xamlType).AddMemberName("ViewModel");
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 92:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("CommunityToolkit.Mvvm.ComponentModel.ObservableObject"));
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_92_CustomersViewModel);
                    ((XamlUserType)xamlType).SetIsReturnTypeStub();
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 93:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_93_InvoiceCustomerPickerView);
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 94:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Control"));
                    ((XamlUserType)xamlType).Activator = new Activator(Activate_94_ProgressRing);
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_94_ProgressRing);
                      ((XamlUserType)xamlType).AddMemberName("IsActive");
                      ((XamlUserType)xamlType).AddMemberName("IsIndeterminate");
                      ((XamlUserType)xamlType).AddMemberName("Maximum");
                      ((XamlUserType)xamlType).AddMemberName("Minimum");
                      ((XamlUserType)xamlType).AddMemberName("TemplateSettings");
                      ((XamlUserType)xamlType).AddMemberName("Value");
                    break;
                case 95:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.DependencyObject"));
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_95_ProgressRingTemplateSettings);
                    ((XamlUserType)xamlType).SetIsReturnTypeStub();
                    break;
                case 96:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    ((XamlUserType)xamlType).Activator = new Activator(Activate_96_InvoiceDetailView);
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_96_InvoiceDetailView);
                      ((XamlUserType)xamlType).AddMemberName("ViewModel");
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 97:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("CommunityToolkit.Mvvm.ComponentModel.ObservableObject"));
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_97_InvoiceDetailViewModel);
                    ((XamlUserType)xamlType).SetIsReturnTypeStub();
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 98:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ContentDialog"));
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_98_InvoiceEditorDialog);
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 99:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Button"));
                    ((XamlUserType)xamlType).Activator = new Activator(Activate_99_DropDownButton);
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_99_DropDownButton);
                    break;
                case 100:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_100_InvoiceEditorForm);
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 101:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    ((XamlUserType)xamlType).Activator = new Activator(Activate_101_ItemQuantityStepper);
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_101_ItemQuantityStepper);
                      ((XamlUserType)xamlType).AddMemberName("Row");
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 102:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_102_InvoiceItemPickerView);
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 103:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_103_InvoiceQuickCustomerView);
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 104:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_104_InvoiceQuickItemView);
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 105:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Page"));
                    ((XamlUserType)xamlType).Activator = new Activator(Activate_105_InvoicesPage);
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_105_InvoicesPage);
                      ((XamlUserType)xamlType).AddMemberName("ViewModel");
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 106:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("CommunityToolkit.Mvvm.ComponentModel.ObservableObject"));
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_106_InvoicesViewModel);
                    ((XamlUserType)xamlType).SetIsReturnTypeStub();
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 107:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_107_InvoiceStatusPickerView);
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 108:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_108_InvoiceTaxPickerView);
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 109:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    ((XamlUserType)xamlType).Activator = new Activator(Activate_109_ItemDetailView);
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_109_ItemDetailView);
                      ((XamlUserType)xamlType).AddMemberName("ViewModel");
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 110:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("CommunityToolkit.Mvvm.ComponentModel.ObservableObject"));
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_110_ItemDetailViewModel);
                    ((XamlUserType)xamlType).SetIsReturnTypeStub();
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 111:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ContentDialog"));
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_111_ItemEditorDialog);
                      ((XamlUserType)xamlType).AddMemberName("ViewModel");
                      ((XamlUserType)xamlType).AddMemberName("SavedItem");
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 112:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("CommunityToolkit.Mvvm.ComponentModel.ObservableObject"));
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_112_ItemEditorViewModel);
                    ((XamlUserType)xamlType).SetIsReturnTypeStub();
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 113:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Object"));
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_113_Item);
                    ((XamlUserType)xamlType).SetIsReturnTypeStub();
                    break;
                case 114:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.MenuFlyoutItem"));
                    ((XamlUserType)xamlType).Activator = new Activator(Activate_114_RadioMenuFlyoutItem);
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_114_RadioMenuFlyoutItem);
                      ((XamlUserType)xamlType).AddMemberName("GroupName");
                      ((XamlUserType)xamlType).AddMemberName("IsChecked");
                      ((XamlUserType)xamlType).AddMemberName("AreCheckStatesEnabled");
                    break;
                case 115:
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                case 116:
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                case 117:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Page"));
                    ((XamlUserType)xamlType).Activator = new Activator(Activate_117_ItemsPage);
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_117_ItemsPage);
                      ((XamlUserType)xamlType).AddMemberName("ViewModel");
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 118:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("CommunityToolkit.Mvvm.ComponentModel.ObservableObject"));
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_118_ItemsViewModel);
                    ((XamlUserType)xamlType).SetIsReturnTypeStub();
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 119:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    ((XamlUserType)xamlType).Activator = new Activator(Activate_119_ReportCardHeader);
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_119_ReportCardHeader);
                      ((XamlUserType)xamlType).AddMemberName("Title");
                      ((XamlUserType)xamlType).AddMemberName("Caption");
                      ((XamlUserType)xamlType).AddMemberName("Glyph");
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 120:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    ((XamlUserType)xamlType).Activator = new Activator(Activate_120_ReportDetailView);
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_120_ReportDetailView);
                      ((XamlUserType)xamlType).AddMemberName("ViewModel");
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 121:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("CommunityToolkit.Mvvm.ComponentModel.ObservableObject"));
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_121_ReportDetailViewModel);
                    ((XamlUserType)xamlType).SetIsReturnTypeStub();
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 122:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ContentControl"));
                    ((XamlUserType)xamlType).Activator = new Activator(Activate_122_RefreshContainer);
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_122_RefreshContainer);
                      ((XamlUserType)xamlType).AddMemberName("PullDirection");
                      ((XamlUserType)xamlType).AddMemberName("Visualizer");
                    break;
                case 123:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.Enum"));
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_123_RefreshPullDirection);
                    ((XamlUserType)xamlType).AddEnumValue("LeftToRight", global::Microsoft.UI.Xaml.Controls.RefreshPullDirection.LeftToRight);
                    ((XamlUserType)xamlType).AddEnumValue("TopToBottom", global::Microsoft.UI.Xaml.Controls.RefreshPullDirection.TopToBottom);
                    ((XamlUserType)xamlType).AddEnumValue("RightToLeft", global::Microsoft.UI.Xaml.Controls.RefreshPullDirection.RightToLeft);
                    ((XamlUserType)xamlType).AddEnumValue("BottomToTop", global::Microsoft.UI.Xaml.Controls.RefreshPullDirection.BottomToTop);
                    break;
                case 124:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Control"));
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_124_RefreshVisualizer);
                    ((XamlUserType)xamlType).SetIsReturnTypeStub();
                    break;
                case 125:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    ((XamlUserType)xamlType).Activator = new Activator(Activate_125_ReportDonutChart);
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_125_ReportDonutChart);
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 126:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    ((XamlUserType)xamlType).Activator = new Activator(Activate_126_ReportTrendChart);
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_126_ReportTrendChart);
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 127:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Page"));
                    ((XamlUserType)xamlType).Activator = new Activator(Activate_127_ReportsPage);
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_127_ReportsPage);
                      ((XamlUserType)xamlType).AddMemberName("ViewModel");
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 128:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("CommunityToolkit.Mvvm.ComponentModel.ObservableObject"));
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_128_ReportsViewModel);
                    ((XamlUserType)xamlType).SetIsReturnTypeStub();
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 129:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Control"));
                    ((XamlUserType)xamlType).Activator = new Activator(Activate_129_ColorPicker);
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_129_ColorPicker);
                      ((XamlUserType)xamlType).AddMemberName("IsAlphaEnabled");
                      ((XamlUserType)xamlType).AddMemberName("IsMoreButtonVisible");
                      ((XamlUserType)xamlType).AddMemberName("IsColorSliderVisible");
                      ((XamlUserType)xamlType).AddMemberName("IsColorChannelTextInputVisible");
                      ((XamlUserType)xamlType).AddMemberName("IsHexInputVisible");
                      ((XamlUserType)xamlType).AddMemberName("Color");
                      ((XamlUserType)xamlType).AddMemberName("ColorSpectrumComponents");
                      ((XamlUserType)xamlType).AddMemberName("ColorSpectrumShape");
                      ((XamlUserType)xamlType).AddMemberName("IsAlphaSliderVisible");
                      ((XamlUserType)xamlType).AddMemberName("IsAlphaTextInputVisible");
                      ((XamlUserType)xamlType).AddMemberName("IsColorPreviewVisible");
                      ((XamlUserType)xamlType).AddMemberName("IsColorSpectrumVisible");
                      ((XamlUserType)xamlType).AddMemberName("MaxHue");
                      ((XamlUserType)xamlType).AddMemberName("MaxSaturation");
                      ((XamlUserType)xamlType).AddMemberName("MaxValue");
                      ((XamlUserType)xamlType).AddMemberName("MinHue");
                      ((XamlUserType)xamlType).AddMemberName("MinSaturation");
                      ((XamlUserType)xamlType).AddMemberName("MinValue");
                      ((XamlUserType)xamlType).AddMemberName("Orientation");
                      ((XamlUserType)xamlType).AddMemberName("PreviousColor");
                    break;
                case 130:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.Enum"));
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_130_ColorSpectrumComponents);
                    ((XamlUserType)xamlType).AddEnumValue("HueValue", global::Microsoft.UI.Xaml.Controls.ColorSpectrumComponents.HueValue);
                    ((XamlUserType)xamlType).AddEnumValue("ValueHue", global::Microsoft.UI.Xaml.Controls.ColorSpectrumComponents.ValueHue);
                    ((XamlUserType)xamlType).AddEnumValue("HueSaturation", global::Microsoft.UI.Xaml.Controls.ColorSpectrumComponents.HueSaturation);
                    ((XamlUserType)xamlType).AddEnumValue("SaturationHue", global::Microsoft.UI.Xaml.Controls.ColorSpectrumComponents.SaturationHue);
                    ((XamlUserType)xamlType).AddEnumValue("SaturationValue", global::Microsoft.UI.Xaml.Controls.ColorSpectrumComponents.SaturationValue);
                    ((XamlUserType)xamlType).AddEnumValue("ValueSaturation", global::Microsoft.UI.Xaml.Controls.ColorSpectrumComponents.ValueSaturation);
                    break;
                case 131:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.Enum"));
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_131_ColorSpectrumShape);
                    ((XamlUserType)xamlType).AddEnumValue("Box", global::Microsoft.UI.Xaml.Controls.ColorSpectrumShape.Box);
                    ((XamlUserType)xamlType).AddEnumValue("Ring", global::Microsoft.UI.Xaml.Controls.ColorSpectrumShape.Ring);
                    break;
                case 132:
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                case 133:
                    xamlType = new XamlSystemBaseType(typeName, userType);
                    break;
                case 134:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("System.ValueType"));
                    ((XamlUserType)xamlType).SetBoxedType(GetXamlTypeByName("Windows.UI.Color"));
                    ((XamlUserType)xamlType).BoxInstance = new BoxInstanceMethod(((XamlUserType)xamlType).BoxType<global::Windows.UI.Color>);
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_134_Nullable);
                    ((XamlUserType)xamlType).SetIsReturnTypeStub();
                    break;
                case 135:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    ((XamlUserType)xamlType).Activator = new Activator(Activate_135_BrandColourRow);
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_135_BrandColourRow);
                      ((XamlUserType)xamlType).AddMemberName("Title");
                      ((XamlUserType)xamlType).AddMemberName("ColorHex");
                      ((XamlUserType)xamlType).AddMemberName("Swatches");
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 136:
                    xamlType = new XamlUserType(this, typeName, userType, null);
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_136_IReadOnlyList);
                    ((XamlUserType)xamlType).SetIsReturnTypeStub();
                    break;
                case 137:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    ((XamlUserType)xamlType).Activator = new Activator(Activate_137_CompaniesListView);
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_137_CompaniesListView);
                      ((XamlUserType)xamlType).AddMemberName("ViewModel");
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 138:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("CommunityToolkit.Mvvm.ComponentModel.ObservableObject"));
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_138_CompaniesListViewModel);
                    ((XamlUserType)xamlType).SetIsReturnTypeStub();
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 139:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    ((XamlUserType)xamlType).Activator = new Activator(Activate_139_ValuePickerRow);
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_139_ValuePickerRow);
                      ((XamlUserType)xamlType).AddMemberName("Label");
                      ((XamlUserType)xamlType).AddMemberName("DisplayText");
                      ((XamlUserType)xamlType).AddMemberName("SelectedValue");
                      ((XamlUserType)xamlType).AddMemberName("Options");
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 140:
                    xamlType = new XamlUserType(this, typeName, userType, null);
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_140_IReadOnlyList);
                    ((XamlUserType)xamlType).SetIsReturnTypeStub();
                    break;
                case 141:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ContentDialog"));
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_141_CompanyEditorDialog);
                      ((XamlUserType)xamlType).AddMemberName("ViewModel");
                      ((XamlUserType)xamlType).AddMemberName("Outcome");
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 142:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("CommunityToolkit.Mvvm.ComponentModel.ObservableObject"));
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_142_CompanyEditorViewModel);
                    ((XamlUserType)xamlType).SetIsReturnTypeStub();
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 143:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Object"));
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_143_CompanyEditorOutcome);
                    ((XamlUserType)xamlType).SetIsReturnTypeStub();
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 144:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    ((XamlUserType)xamlType).Activator = new Activator(Activate_144_PaymentTermsView);
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_144_PaymentTermsView);
                      ((XamlUserType)xamlType).AddMemberName("ViewModel");
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 145:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("CommunityToolkit.Mvvm.ComponentModel.ObservableObject"));
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_145_PaymentTermsViewModel);
                    ((XamlUserType)xamlType).SetIsReturnTypeStub();
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 146:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    ((XamlUserType)xamlType).Activator = new Activator(Activate_146_SettingsRow);
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_146_SettingsRow);
                      ((XamlUserType)xamlType).AddMemberName("Glyph");
                      ((XamlUserType)xamlType).AddMemberName("Title");
                      ((XamlUserType)xamlType).AddMemberName("Subtitle");
                      ((XamlUserType)xamlType).AddMemberName("IsSelected");
                      ((XamlUserType)xamlType).AddMemberName("HasToggle");
                      ((XamlUserType)xamlType).AddMemberName("IsOn");
                      ((XamlUserType)xamlType).AddMemberName("ShowChevron");
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 147:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.Page"));
                    ((XamlUserType)xamlType).Activator = new Activator(Activate_147_SettingsPage);
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_147_SettingsPage);
                      ((XamlUserType)xamlType).AddMemberName("ViewModel");
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 148:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("CommunityToolkit.Mvvm.ComponentModel.ObservableObject"));
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_148_SettingsViewModel);
                    ((XamlUserType)xamlType).SetIsReturnTypeStub();
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 149:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    ((XamlUserType)xamlType).Activator = new Activator(Activate_149_TaxRatesView);
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_149_TaxRatesView);
                      ((XamlUserType)xamlType).AddMemberName("ViewModel");
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 150:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("CommunityToolkit.Mvvm.ComponentModel.ObservableObject"));
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_150_TaxRatesViewModel);
                    ((XamlUserType)xamlType).SetIsReturnTypeStub();
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 151:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.Controls.UserControl"));
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_151_TemplateEditorView);
                      ((XamlUserType)xamlType).AddMemberName("ViewModel");
                      ((XamlUserType)xamlType).AddMemberName("CompanyName");
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 152:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("CommunityToolkit.Mvvm.ComponentModel.ObservableObject"));
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_152_TemplateEditorViewModel);
                    ((XamlUserType)xamlType).SetIsReturnTypeStub();
                    ((XamlUserType)xamlType).SetIsLocalType();
                    break;
                case 153:
                    xamlType = new XamlUserType(this, typeName, userType, GetXamlTypeByName("Microsoft.UI.Xaml.DependencyObject"));
                    ((XamlUserType)xamlType).Activator = new Activator(Activate_153_TreeViewNode);
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_153_TreeViewNode);
                                  ((XamlUserType)xamlType).AddMemberName("Children");
                                  ((XamlUserType)xamlType).AddMemberName("Content");
                                  ((XamlUserType)xamlType).AddMemberName("Depth");
                                  ((XamlUserType)xamlType).AddMemberName("HasChildren");
                                  ((XamlUserType)xamlType).AddMemberName("HasUnrealizedChildren");
                                  ((XamlUserType)xamlType).AddMemberName("IsExpanded");
                                  ((XamlUserType)xamlType).AddMemberName("Parent");
                    ((XamlUserType)xamlType).SetIsBindable();
                    break;
                case 154:
                    xamlType = new XamlUserType(this, typeName, userType, null);
                    ((XamlUserType)xamlType).StaticInitializer = new StaticInitializer(StaticInitializer_154_IList);
                    ((XamlUserType)xamlType).CollectionAdd = new AddToCollection(VectorAdd_154_IList);
                    ((XamlUserType)xamlType).SetIsReturnTypeStub();
                    break;
            }
            return xamlType;
        }
    }
}
