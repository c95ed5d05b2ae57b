#pragma warning disable CS0105
using System;
using global::Bills.App.Controls;
using global::Microsoft.UI.Text;
using global::Microsoft.UI.Xaml;
using global::Microsoft.UI.Xaml.Automation;
using global::Microsoft.UI.Xaml.Automation.Peers;
using global::Microsoft.UI.Xaml.Controls;
using global::Microsoft.UI.Xaml.Controls.Primitives;
using global::Microsoft.UI.Xaml.Data;
using global::Microsoft.UI.Xaml.Documents;
using global::Microsoft.UI.Xaml.Input;
using global::Microsoft.UI.Xaml.Interop;
using global::Microsoft.UI.Xaml.Markup;
using global::Microsoft.UI.Xaml.Media;
using global::Microsoft.UI.Xaml.Media.Animation;
using global::Microsoft.UI.Xaml.Navigation;
using global::Microsoft.UI.Xaml.Resources;
using global::Microsoft.UI.Xaml.Shapes;
using global::System.Collections.Specialized;
using global::System.Windows.Input;
using global::Windows.UI;
using global::Windows.UI.Text;
using global::Bills.Core.Data;
using global::Bills.App.DesignSystem.Converters;
using global::Bills.Core.Models;
using global::System.Collections.Generic;
using global::System.Threading.Tasks;
using global::Microsoft.UI.Xaml.Controls;

#pragma warning restore CS0105

#pragma warning disable 1591
namespace Bills.App.Bills_App_XamlTypeInfo
{
internal partial class XamlTypeInfoProvider
{
    private global::System.Collections.Generic.List<global::Microsoft.UI.Xaml.Markup.IXamlMetadataProvider> OtherProviders
    {
        get
        {
            if (_otherProviders == null)
            {
                var providers = new global::System.Collections.Generic.List<global::Microsoft.UI.Xaml.Markup.IXamlMetadataProvider>();
                global::Microsoft.UI.Xaml.Markup.IXamlMetadataProvider provider;
                provider = new global::Microsoft.UI.Xaml.XamlTypeInfo.XamlControlsXamlMetaDataProvider();
                providers.Add(provider);
                provider = new global::Uno.UI.Toolkit.Uno_UI_Toolkit_Windows_XamlTypeInfo.XamlMetaDataProvider();
                providers.Add(provider);
                _otherProviders = providers;
            }
            return _otherProviders;
        }
    }

    private global::Microsoft.UI.Xaml.Markup.IXamlType CheckOtherMetadataProvidersForName(string typeName)
    {
        global::Microsoft.UI.Xaml.Markup.IXamlType type = null;
        global::Microsoft.UI.Xaml.Markup.IXamlType itemType = null;
        foreach (var provider in OtherProviders)
        {
            type = provider.GetXamlType(typeName);
            if( type != null)
            {
                if (type.IsConstructible)
                {
                    return type;
                }
                else
                {
                    itemType = type;
                }
            }
        }
        return itemType;
    }

    private global::Microsoft.UI.Xaml.Markup.IXamlType CheckOtherMetadataProvidersForType(global::System.Type type)
    {
        global::Microsoft.UI.Xaml.Markup.IXamlType xamlType = null;
        global::Microsoft.UI.Xaml.Markup.IXamlType itemType = null;
        foreach (var provider in OtherProviders)
        {
            xamlType = provider.GetXamlType(type);
            if( xamlType != null )
            {
                if (xamlType.IsConstructible)
                {
                    return xamlType;
                }
                else
                {
                    itemType = xamlType;
                }
            }
        }
        return itemType;
    }

    // Property Invokers

    object get_0_XamlControlsResources_UseCompactResources(object instance) {
        return ((global::Microsoft.UI.Xaml.Controls.XamlControlsResources)instance).UseCompactResources;
    }

    void set_0_XamlControlsResources_UseCompactResources(object instance, object Value) {
        ((global::Microsoft.UI.Xaml.Controls.XamlControlsResources)instance).UseCompactResources = (bool)Value;
    }

    object get_1_Avatar_Size(object instance) {
        return ((global::Bills.App.Controls.Avatar)instance).Size;
    }

    void set_1_Avatar_Size(object instance, object Value) {
        ((global::Bills.App.Controls.Avatar)instance).Size = (double)Value;
    }

    object get_2_Avatar_Text(object instance) {
        return ((global::Bills.App.Controls.Avatar)instance).Text;
    }

    void set_2_Avatar_Text(object instance, object Value) {
        ((global::Bills.App.Controls.Avatar)instance).Text = (string)Value;
    }

    object get_3_Avatar_ColorHex(object instance) {
        return ((global::Bills.App.Controls.Avatar)instance).ColorHex;
    }

    void set_3_Avatar_ColorHex(object instance, object Value) {
        ((global::Bills.App.Controls.Avatar)instance).ColorHex = (string)Value;
    }

    object get_4_Avatar_ImageBytes(object instance) {
        return ((global::Bills.App.Controls.Avatar)instance).ImageBytes;
    }

    void set_4_Avatar_ImageBytes(object instance, object Value) {
        ((global::Bills.App.Controls.Avatar)instance).ImageBytes = (byte[])Value;
    }

    object get_5_CompanyHeaderCard_Company(object instance) {
        return ((global::Bills.App.Controls.CompanyHeaderCard)instance).Company;
    }

    void set_5_CompanyHeaderCard_Company(object instance, object Value) {
        ((global::Bills.App.Controls.CompanyHeaderCard)instance).Company = (global::Bills.Core.Data.Company)Value;
    }

    object get_6_CompanyHeaderCard_IsInline(object instance) {
        return ((global::Bills.App.Controls.CompanyHeaderCard)instance).IsInline;
    }

    void set_6_CompanyHeaderCard_IsInline(object instance, object Value) {
        ((global::Bills.App.Controls.CompanyHeaderCard)instance).IsInline = (bool)Value;
    }

    object get_7_CompanyHeaderCard_ShowDemoBadge(object instance) {
        return ((global::Bills.App.Controls.CompanyHeaderCard)instance).ShowDemoBadge;
    }

    void set_7_CompanyHeaderCard_ShowDemoBadge(object instance, object Value) {
        ((global::Bills.App.Controls.CompanyHeaderCard)instance).ShowDemoBadge = (bool)Value;
    }

    object get_8_CompanyHeaderCard_OpensSwitcher(object instance) {
        return ((global::Bills.App.Controls.CompanyHeaderCard)instance).OpensSwitcher;
    }

    void set_8_CompanyHeaderCard_OpensSwitcher(object instance, object Value) {
        ((global::Bills.App.Controls.CompanyHeaderCard)instance).OpensSwitcher = (bool)Value;
    }

    object get_9_EmptyState_Glyph(object instance) {
        return ((global::Bills.App.Controls.EmptyState)instance).Glyph;
    }

    void set_9_EmptyState_Glyph(object instance, object Value) {
        ((global::Bills.App.Controls.EmptyState)instance).Glyph = (string)Value;
    }

    object get_10_EmptyState_Title(object instance) {
        return ((global::Bills.App.Controls.EmptyState)instance).Title;
    }

    void set_10_EmptyState_Title(object instance, object Value) {
        ((global::Bills.App.Controls.EmptyState)instance).Title = (string)Value;
    }

    object get_11_EmptyState_Message(object instance) {
        return ((global::Bills.App.Controls.EmptyState)instance).Message;
    }

    void set_11_EmptyState_Message(object instance, object Value) {
        ((global::Bills.App.Controls.EmptyState)instance).Message = (string)Value;
    }

    object get_12_EmptyState_ButtonText(object instance) {
        return ((global::Bills.App.Controls.EmptyState)instance).ButtonText;
    }

    void set_12_EmptyState_ButtonText(object instance, object Value) {
        ((global::Bills.App.Controls.EmptyState)instance).ButtonText = (string)Value;
    }

    object get_13_EmptyState_Command(object instance) {
        return ((global::Bills.App.Controls.EmptyState)instance).Command;
    }

    void set_13_EmptyState_Command(object instance, object Value) {
        ((global::Bills.App.Controls.EmptyState)instance).Command = (global::System.Windows.Input.ICommand)Value;
    }

    object get_14_EmptyState_CommandParameter(object instance) {
        return ((global::Bills.App.Controls.EmptyState)instance).CommandParameter;
    }

    void set_14_EmptyState_CommandParameter(object instance, object Value) {
        ((global::Bills.App.Controls.EmptyState)instance).CommandParameter = Value;
    }

    object get_15_FilterChips_ItemsSource(object instance) {
        return ((global::Bills.App.Controls.FilterChips)instance).ItemsSource;
    }

    void set_15_FilterChips_ItemsSource(object instance, object Value) {
        ((global::Bills.App.Controls.FilterChips)instance).ItemsSource = Value;
    }

    object get_16_FilterChips_SelectedKey(object instance) {
        return ((global::Bills.App.Controls.FilterChips)instance).SelectedKey;
    }

    void set_16_FilterChips_SelectedKey(object instance, object Value) {
        ((global::Bills.App.Controls.FilterChips)instance).SelectedKey = (string)Value;
    }

    object get_17_FormDateRow_Label(object instance) {
        return ((global::Bills.App.Controls.FormDateRow)instance).Label;
    }

    void set_17_FormDateRow_Label(object instance, object Value) {
        ((global::Bills.App.Controls.FormDateRow)instance).Label = (string)Value;
    }

    object get_18_FormDateRow_Date(object instance) {
        return ((global::Bills.App.Controls.FormDateRow)instance).Date;
    }

    void set_18_FormDateRow_Date(object instance, object Value) {
        ((global::Bills.App.Controls.FormDateRow)instance).Date = (global::System.DateTimeOffset?)Value;
    }

    object get_19_FormDateRow_DateTimeValue(object instance) {
        return ((global::Bills.App.Controls.FormDateRow)instance).DateTimeValue;
    }

    void set_19_FormDateRow_DateTimeValue(object instance, object Value) {
        ((global::Bills.App.Controls.FormDateRow)instance).DateTimeValue = (global::System.DateTime?)Value;
    }

    object get_20_FormDateRow_LocaleName(object instance) {
        return ((global::Bills.App.Controls.FormDateRow)instance).LocaleName;
    }

    void set_20_FormDateRow_LocaleName(object instance, object Value) {
        ((global::Bills.App.Controls.FormDateRow)instance).LocaleName = (string)Value;
    }

    object get_21_FormDateRow_PlaceholderText(object instance) {
        return ((global::Bills.App.Controls.FormDateRow)instance).PlaceholderText;
    }

    void set_21_FormDateRow_PlaceholderText(object instance, object Value) {
        ((global::Bills.App.Controls.FormDateRow)instance).PlaceholderText = (string)Value;
    }

    object get_22_FormMultilineRow_Text(object instance) {
        return ((global::Bills.App.Controls.FormMultilineRow)instance).Text;
    }

    void set_22_FormMultilineRow_Text(object instance, object Value) {
        ((global::Bills.App.Controls.FormMultilineRow)instance).Text = (string)Value;
    }

    object get_23_FormMultilineRow_PlaceholderText(object instance) {
        return ((global::Bills.App.Controls.FormMultilineRow)instance).PlaceholderText;
    }

    void set_23_FormMultilineRow_PlaceholderText(object instance, object Value) {
        ((global::Bills.App.Controls.FormMultilineRow)instance).PlaceholderText = (string)Value;
    }

    object get_24_FormMultilineRow_MinBoxHeight(object instance) {
        return ((global::Bills.App.Controls.FormMultilineRow)instance).MinBoxHeight;
    }

    void set_24_FormMultilineRow_MinBoxHeight(object instance, object Value) {
        ((global::Bills.App.Controls.FormMultilineRow)instance).MinBoxHeight = (double)Value;
    }

    object get_25_FormMultilineRow_TextBox(object instance) {
        return ((global::Bills.App.Controls.FormMultilineRow)instance).TextBox;
    }

    object get_26_FormPhotoRow_ImageBytes(object instance) {
        return ((global::Bills.App.Controls.FormPhotoRow)instance).ImageBytes;
    }

    void set_26_FormPhotoRow_ImageBytes(object instance, object Value) {
        ((global::Bills.App.Controls.FormPhotoRow)instance).ImageBytes = (byte[])Value;
    }

    object get_27_FormPhotoRow_Transform(object instance) {
        return ((global::Bills.App.Controls.FormPhotoRow)instance).Transform;
    }

    void set_27_FormPhotoRow_Transform(object instance, object Value) {
        ((global::Bills.App.Controls.FormPhotoRow)instance).Transform = (global::System.Func<byte[], global::System.Threading.Tasks.Task<byte[]>>)Value;
    }

    object get_28_FormPushRow_Title(object instance) {
        return ((global::Bills.App.Controls.FormPushRow)instance).Title;
    }

    void set_28_FormPushRow_Title(object instance, object Value) {
        ((global::Bills.App.Controls.FormPushRow)instance).Title = (string)Value;
    }

    object get_29_FormPushRow_Subtitle(object instance) {
        return ((global::Bills.App.Controls.FormPushRow)instance).Subtitle;
    }

    void set_29_FormPushRow_Subtitle(object instance, object Value) {
        ((global::Bills.App.Controls.FormPushRow)instance).Subtitle = (string)Value;
    }

    object get_30_FormPushRow_Value(object instance) {
        return ((global::Bills.App.Controls.FormPushRow)instance).Value;
    }

    void set_30_FormPushRow_Value(object instance, object Value) {
        ((global::Bills.App.Controls.FormPushRow)instance).Value = (string)Value;
    }

    object get_31_FormPushRow_IsError(object instance) {
        return ((global::Bills.App.Controls.FormPushRow)instance).IsError;
    }

    void set_31_FormPushRow_IsError(object instance, object Value) {
        ((global::Bills.App.Controls.FormPushRow)instance).IsError = (bool)Value;
    }

    object get_32_FormPushRow_Command(object instance) {
        return ((global::Bills.App.Controls.FormPushRow)instance).Command;
    }

    void set_32_FormPushRow_Command(object instance, object Value) {
        ((global::Bills.App.Controls.FormPushRow)instance).Command = (global::System.Windows.Input.ICommand)Value;
    }

    object get_33_FormPushRow_CommandParameter(object instance) {
        return ((global::Bills.App.Controls.FormPushRow)instance).CommandParameter;
    }

    void set_33_FormPushRow_CommandParameter(object instance, object Value) {
        ((global::Bills.App.Controls.FormPushRow)instance).CommandParameter = Value;
    }

    object get_34_FormReadOnlyRow_Label(object instance) {
        return ((global::Bills.App.Controls.FormReadOnlyRow)instance).Label;
    }

    void set_34_FormReadOnlyRow_Label(object instance, object Value) {
        ((global::Bills.App.Controls.FormReadOnlyRow)instance).Label = (string)Value;
    }

    object get_35_FormReadOnlyRow_Value(object instance) {
        return ((global::Bills.App.Controls.FormReadOnlyRow)instance).Value;
    }

    void set_35_FormReadOnlyRow_Value(object instance, object Value) {
        ((global::Bills.App.Controls.FormReadOnlyRow)instance).Value = (string)Value;
    }

    object get_36_FormReadOnlyRow_ValueBrush(object instance) {
        return ((global::Bills.App.Controls.FormReadOnlyRow)instance).ValueBrush;
    }

    void set_36_FormReadOnlyRow_ValueBrush(object instance, object Value) {
        ((global::Bills.App.Controls.FormReadOnlyRow)instance).ValueBrush = (global::Microsoft.UI.Xaml.Media.Brush)Value;
    }

    object get_37_FormReadOnlyRow_ValueBrushKey(object instance) {
        return ((global::Bills.App.Controls.FormReadOnlyRow)instance).ValueBrushKey;
    }

    void set_37_FormReadOnlyRow_ValueBrushKey(object instance, object Value) {
        ((global::Bills.App.Controls.FormReadOnlyRow)instance).ValueBrushKey = (string)Value;
    }

    object get_38_FormReadOnlyRow_IsTabular(object instance) {
        return ((global::Bills.App.Controls.FormReadOnlyRow)instance).IsTabular;
    }

    void set_38_FormReadOnlyRow_IsTabular(object instance, object Value) {
        ((global::Bills.App.Controls.FormReadOnlyRow)instance).IsTabular = (bool)Value;
    }

    object get_39_FormTextRow_Label(object instance) {
        return ((global::Bills.App.Controls.FormTextRow)instance).Label;
    }

    void set_39_FormTextRow_Label(object instance, object Value) {
        ((global::Bills.App.Controls.FormTextRow)instance).Label = (string)Value;
    }

    object get_40_FormTextRow_Text(object instance) {
        return ((global::Bills.App.Controls.FormTextRow)instance).Text;
    }

    void set_40_FormTextRow_Text(object instance, object Value) {
        ((global::Bills.App.Controls.FormTextRow)instance).Text = (string)Value;
    }

    object get_41_FormTextRow_PlaceholderText(object instance) {
        return ((global::Bills.App.Controls.FormTextRow)instance).PlaceholderText;
    }

    void set_41_FormTextRow_PlaceholderText(object instance, object Value) {
        ((global::Bills.App.Controls.FormTextRow)instance).PlaceholderText = (string)Value;
    }

    object get_42_FormTextRow_TrailingText(object instance) {
        return ((global::Bills.App.Controls.FormTextRow)instance).TrailingText;
    }

    void set_42_FormTextRow_TrailingText(object instance, object Value) {
        ((global::Bills.App.Controls.FormTextRow)instance).TrailingText = (string)Value;
    }

    object get_43_FormTextRow_IsReadOnly(object instance) {
        return ((global::Bills.App.Controls.FormTextRow)instance).IsReadOnly;
    }

    void set_43_FormTextRow_IsReadOnly(object instance, object Value) {
        ((global::Bills.App.Controls.FormTextRow)instance).IsReadOnly = (bool)Value;
    }

    object get_44_FormTextRow_InputScopeName(object instance) {
        return ((global::Bills.App.Controls.FormTextRow)instance).InputScopeName;
    }

    void set_44_FormTextRow_InputScopeName(object instance, object Value) {
        ((global::Bills.App.Controls.FormTextRow)instance).InputScopeName = (string)Value;
    }

    object get_45_FormTextRow_TextBox(object instance) {
        return ((global::Bills.App.Controls.FormTextRow)instance).TextBox;
    }

    object get_46_FormToggleRow_Title(object instance) {
        return ((global::Bills.App.Controls.FormToggleRow)instance).Title;
    }

    void set_46_FormToggleRow_Title(object instance, object Value) {
        ((global::Bills.App.Controls.FormToggleRow)instance).Title = (string)Value;
    }

    object get_47_FormToggleRow_Subtitle(object instance) {
        return ((global::Bills.App.Controls.FormToggleRow)instance).Subtitle;
    }

    void set_47_FormToggleRow_Subtitle(object instance, object Value) {
        ((global::Bills.App.Controls.FormToggleRow)instance).Subtitle = (string)Value;
    }

    object get_48_FormToggleRow_IsOn(object instance) {
        return ((global::Bills.App.Controls.FormToggleRow)instance).IsOn;
    }

    void set_48_FormToggleRow_IsOn(object instance, object Value) {
        ((global::Bills.App.Controls.FormToggleRow)instance).IsOn = (bool)Value;
    }

    object get_49_FormValueRow_Label(object instance) {
        return ((global::Bills.App.Controls.FormValueRow)instance).Label;
    }

    void set_49_FormValueRow_Label(object instance, object Value) {
        ((global::Bills.App.Controls.FormValueRow)instance).Label = (string)Value;
    }

    object get_50_FormValueRow_Text(object instance) {
        return ((global::Bills.App.Controls.FormValueRow)instance).Text;
    }

    void set_50_FormValueRow_Text(object instance, object Value) {
        ((global::Bills.App.Controls.FormValueRow)instance).Text = (string)Value;
    }

    object get_51_FormValueRow_PlaceholderText(object instance) {
        return ((global::Bills.App.Controls.FormValueRow)instance).PlaceholderText;
    }

    void set_51_FormValueRow_PlaceholderText(object instance, object Value) {
        ((global::Bills.App.Controls.FormValueRow)instance).PlaceholderText = (string)Value;
    }

    object get_52_FormValueRow_IsReadOnly(object instance) {
        return ((global::Bills.App.Controls.FormValueRow)instance).IsReadOnly;
    }

    void set_52_FormValueRow_IsReadOnly(object instance, object Value) {
        ((global::Bills.App.Controls.FormValueRow)instance).IsReadOnly = (bool)Value;
    }

    object get_53_FormValueRow_InputScopeName(object instance) {
        return ((global::Bills.App.Controls.FormValueRow)instance).InputScopeName;
    }

    void set_53_FormValueRow_InputScopeName(object instance, object Value) {
        ((global::Bills.App.Controls.FormValueRow)instance).InputScopeName = (string)Value;
    }

    object get_54_FormValueRow_TextBox(object instance) {
        return ((global::Bills.App.Controls.FormValueRow)instance).TextBox;
    }

    object get_55_SectionHeader_Text(object instance) {
        return ((global::Bills.App.Controls.SectionHeader)instance).Text;
    }

    void set_55_SectionHeader_Text(object instance, object Value) {
        ((global::Bills.App.Controls.SectionHeader)instance).Text = (string)Value;
    }

    object get_56_SectionHeader_Trailing(object instance) {
        return ((global::Bills.App.Controls.SectionHeader)instance).Trailing;
    }

    void set_56_SectionHeader_Trailing(object instance, object Value) {
        ((global::Bills.App.Controls.SectionHeader)instance).Trailing = (string)Value;
    }

    object get_57_StatsCard_Title(object instance) {
        return ((global::Bills.App.Controls.StatsCard)instance).Title;
    }

    void set_57_StatsCard_Title(object instance, object Value) {
        ((global::Bills.App.Controls.StatsCard)instance).Title = (string)Value;
    }

    object get_58_StatsCard_ItemsSource(object instance) {
        return ((global::Bills.App.Controls.StatsCard)instance).ItemsSource;
    }

    void set_58_StatsCard_ItemsSource(object instance, object Value) {
        ((global::Bills.App.Controls.StatsCard)instance).ItemsSource = Value;
    }

    object get_59_StatusDot_State(object instance) {
        return ((global::Bills.App.Controls.StatusDot)instance).State;
    }

    void set_59_StatusDot_State(object instance, object Value) {
        ((global::Bills.App.Controls.StatusDot)instance).State = (global::Bills.Core.Models.InvoiceState)Value;
    }

    object get_60_StatusDot_Diameter(object instance) {
        return ((global::Bills.App.Controls.StatusDot)instance).Diameter;
    }

    void set_60_StatusDot_Diameter(object instance, object Value) {
        ((global::Bills.App.Controls.StatusDot)instance).Diameter = (double)Value;
    }

    object get_61_StatusPill_State(object instance) {
        return ((global::Bills.App.Controls.StatusPill)instance).State;
    }

    void set_61_StatusPill_State(object instance, object Value) {
        ((global::Bills.App.Controls.StatusPill)instance).State = (global::Bills.Core.Models.InvoiceState)Value;
    }

    object get_62_StatusPill_Compact(object instance) {
        return ((global::Bills.App.Controls.StatusPill)instance).Compact;
    }

    void set_62_StatusPill_Compact(object instance, object Value) {
        ((global::Bills.App.Controls.StatusPill)instance).Compact = (bool)Value;
    }

    object get_63_TwoPaneLayout_ListPane(object instance) {
        return ((global::Bills.App.Controls.TwoPaneLayout)instance).ListPane;
    }

    void set_63_TwoPaneLayout_ListPane(object instance, object Value) {
        ((global::Bills.App.Controls.TwoPaneLayout)instance).ListPane = Value;
    }

    object get_64_TwoPaneLayout_DetailPane(object instance) {
        return ((global::Bills.App.Controls.TwoPaneLayout)instance).DetailPane;
    }

    void set_64_TwoPaneLayout_DetailPane(object instance, object Value) {
        ((global::Bills.App.Controls.TwoPaneLayout)instance).DetailPane = Value;
    }

    object get_65_TwoPaneLayout_ListPaneWidth(object instance) {
        return ((global::Bills.App.Controls.TwoPaneLayout)instance).ListPaneWidth;
    }

    void set_65_TwoPaneLayout_ListPaneWidth(object instance, object Value) {
        ((global::Bills.App.Controls.TwoPaneLayout)instance).ListPaneWidth = (double)Value;
    }

    object get_66_TwoPaneLayout_CompactWidth(object instance) {
        return ((global::Bills.App.Controls.TwoPaneLayout)instance).CompactWidth;
    }

    void set_66_TwoPaneLayout_CompactWidth(object instance, object Value) {
        ((global::Bills.App.Controls.TwoPaneLayout)instance).CompactWidth = (double)Value;
    }

    object get_67_TwoPaneLayout_ShowDetail(object instance) {
        return ((global::Bills.App.Controls.TwoPaneLayout)instance).ShowDetail;
    }

    void set_67_TwoPaneLayout_ShowDetail(object instance, object Value) {
        ((global::Bills.App.Controls.TwoPaneLayout)instance).ShowDetail = (bool)Value;
    }

    object get_68_TwoPaneLayout_IsCompact(object instance) {
        return ((global::Bills.App.Controls.TwoPaneLayout)instance).IsCompact;
    }

    object get_69_TwoPaneLayout_BackText(object instance) {
        return ((global::Bills.App.Controls.TwoPaneLayout)instance).BackText;
    }

    void set_69_TwoPaneLayout_BackText(object instance, object Value) {
        ((global::Bills.App.Controls.TwoPaneLayout)instance).BackText = (string)Value;
    }

    object get_70_Thickness_Left(object instance) {
        return ((global::Microsoft.UI.Xaml.Thickness)instance).Left;
    }

    void set_70_Thickness_Left(object instance, object Value) {
        global::Microsoft.UI.Xaml.Thickness instanceAsT = (global::Microsoft.UI.Xaml.Thickness)instance;
        instanceAsT.Left = (double)Value;
    }

    object get_71_Thickness_Top(object instance) {
        return ((global::Microsoft.UI.Xaml.Thickness)instance).Top;
    }

    void set_71_Thickness_Top(object instance, object Value) {
        global::Microsoft.UI.Xaml.Thickness instanceAsT = (global::Microsoft.UI.Xaml.Thickness)instance;
        instanceAsT.Top = (double)Value;
    }

    object get_72_Thickness_Right(object instance) {
        return ((global::Microsoft.UI.Xaml.Thickness)instance).Right;
    }

    void set_72_Thickness_Right(object instance, object Value) {
        global::Microsoft.UI.Xaml.Thickness instanceAsT = (global::Microsoft.UI.Xaml.Thickness)instance;
        instanceAsT.Right = (double)Value;
    }

    object get_73_Thickness_Bottom(object instance) {
        return ((global::Microsoft.UI.Xaml.Thickness)instance).Bottom;
    }

    void set_73_Thickness_Bottom(object instance, object Value) {
        global::Microsoft.UI.Xaml.Thickness instanceAsT = (global::Microsoft.UI.Xaml.Thickness)instance;
        instanceAsT.Bottom = (double)Value;
    }

    object get_74_Color_A(object instance) {
        return ((global::Windows.UI.Color)instance).A;
    }

    void set_74_Color_A(object instance, object Value) {
        global::Windows.UI.Color instanceAsT = (global::Windows.UI.Color)instance;
        instanceAsT.A = (byte)Value;
    }

    object get_75_Color_R(object instance) {
        return ((global::Windows.UI.Color)instance).R;
    }

    void set_75_Color_R(object instance, object Value) {
        global::Windows.UI.Color instanceAsT = (global::Windows.UI.Color)instance;
        instanceAsT.R = (byte)Value;
    }

    object get_76_Color_G(object instance) {
        return ((global::Windows.UI.Color)instance).G;
    }

    void set_76_Color_G(object instance, object Value) {
        global::Windows.UI.Color instanceAsT = (global::Windows.UI.Color)instance;
        instanceAsT.G = (byte)Value;
    }

    object get_77_Color_B(object instance) {
        return ((global::Windows.UI.Color)instance).B;
    }

    void set_77_Color_B(object instance, object Value) {
        global::Windows.UI.Color instanceAsT = (global::Windows.UI.Color)instance;
        instanceAsT.B = (byte)Value;
    }

    object get_78_CornerRadius_TopLeft(object instance) {
        return ((global::Microsoft.UI.Xaml.CornerRadius)instance).TopLeft;
    }

    void set_78_CornerRadius_TopLeft(object instance, object Value) {
        global::Microsoft.UI.Xaml.CornerRadius instanceAsT = (global::Microsoft.UI.Xaml.CornerRadius)instance;
        instanceAsT.TopLeft = (double)Value;
    }

    object get_79_CornerRadius_TopRight(object instance) {
        return ((global::Microsoft.UI.Xaml.CornerRadius)instance).TopRight;
    }

    void set_79_CornerRadius_TopRight(object instance, object Value) {
        global::Microsoft.UI.Xaml.CornerRadius instanceAsT = (global::Microsoft.UI.Xaml.CornerRadius)instance;
        instanceAsT.TopRight = (double)Value;
    }

    object get_80_CornerRadius_BottomRight(object instance) {
        return ((global::Microsoft.UI.Xaml.CornerRadius)instance).BottomRight;
    }

    void set_80_CornerRadius_BottomRight(object instance, object Value) {
        global::Microsoft.UI.Xaml.CornerRadius instanceAsT = (global::Microsoft.UI.Xaml.CornerRadius)instance;
        instanceAsT.BottomRight = (double)Value;
    }

    object get_81_CornerRadius_BottomLeft(object instance) {
        return ((global::Microsoft.UI.Xaml.CornerRadius)instance).BottomLeft;
    }

    void set_81_CornerRadius_BottomLeft(object instance, object Value) {
        global::Microsoft.UI.Xaml.CornerRadius instanceAsT = (global::Microsoft.UI.Xaml.CornerRadius)instance;
        instanceAsT.BottomLeft = (double)Value;
    }

    object get_82_BoolToVisibilityConverter_Invert(object instance) {
        return ((global::Bills.App.DesignSystem.Converters.BoolToVisibilityConverter)instance).Invert;
    }

    void set_82_BoolToVisibilityConverter_Invert(object instance, object Value) {
        ((global::Bills.App.DesignSystem.Converters.BoolToVisibilityConverter)instance).Invert = (bool)Value;
    }

    object get_83_NullToVisibilityConverter_Invert(object instance) {
        return ((global::Bills.App.DesignSystem.Converters.NullToVisibilityConverter)instance).Invert;
    }

    void set_83_NullToVisibilityConverter_Invert(object instance, object Value) {
        ((global::Bills.App.DesignSystem.Converters.NullToVisibilityConverter)instance).Invert = (bool)Value;
    }

    object get_84_StringNotEmptyToVisibilityConverter_Invert(object instance) {
        return ((global::Bills.App.DesignSystem.Converters.StringNotEmptyToVisibilityConverter)instance).Invert;
    }

    void set_84_StringNotEmptyToVisibilityConverter_Invert(object instance, object Value) {
        ((global::Bills.App.DesignSystem.Converters.StringNotEmptyToVisibilityConverter)instance).Invert = (bool)Value;
    }

    object get_85_NavigationView_PaneDisplayMode(object instance) {
        return ((global::Microsoft.UI.Xaml.Controls.NavigationView)instance).PaneDisplayMode;
    }

    void set_85_NavigationView_PaneDisplayMode(object instance, object Value) {
        ((global::Microsoft.UI.Xaml.Controls.NavigationView)instance).PaneDisplayMode = (global::Microsoft.UI.Xaml.Controls.NavigationViewPaneDisplayMode)Value;
    }

    object get_86_NavigationView_CompactModeThresholdWidth(object instance) {
        return ((global::Microsoft.UI.Xaml.Controls.NavigationView)instance).CompactModeThresholdWidth;
    }

    void set_86_NavigationView_CompactModeThresholdWidth(object instance, object Value) {
        ((global::Microsoft.UI.Xaml.Controls.NavigationView)instance).CompactModeThresholdWidth = (double)Value;
    }

    object get_87_NavigationView_ExpandedModeThresholdWidth(object instance) {
        return ((global::Microsoft.UI.Xaml.Controls.NavigationView)instance).ExpandedModeThresholdWidth;
    }

    void set_87_NavigationView_ExpandedModeThresholdWidth(object instance, object Value) {
        ((global::Microsoft.UI.Xaml.Controls.NavigationView)instance).ExpandedModeThresholdWidth = (double)Value;
    }

    object get_88_NavigationView_OpenPaneLength(object instance) {
        return ((global::Microsoft.UI.Xaml.Controls.NavigationView)instance).OpenPaneLength;
    }

    void set_88_NavigationView_OpenPaneLength(object instance, object Value) {
        ((global::Microsoft.UI.Xaml.Controls.NavigationView)instance).OpenPaneLength = (double)Value;
    }

    object get_89_NavigationView_IsSettingsVisible(object instance) {
        return ((global::Microsoft.UI.Xaml.Controls.NavigationView)instance).IsSettingsVisible;
    }

    void set_89_NavigationView_IsSettingsVisible(object instance, object Value) {
        ((global::Microsoft.UI.Xaml.Controls.NavigationView)instance).IsSettingsVisible = (bool)Value;
    }

    object get_90_NavigationView_IsBackButtonVisible(object instance) {
        return ((global::Microsoft.UI.Xaml.Controls.NavigationView)instance).IsBackButtonVisible;
    }

    void set_90_NavigationView_IsBackButtonVisible(object instance, object Value) {
        ((global::Microsoft.UI.Xaml.Controls.NavigationView)instance).IsBackButtonVisible = (global::Microsoft.UI.Xaml.Controls.NavigationViewBackButtonVisible)Value;
    }

    object get_91_NavigationView_IsPaneToggleButtonVisible(object instance) {
        return ((global::Microsoft.UI.Xaml.Controls.NavigationView)instance).IsPaneToggleButtonVisible;
    }

    void set_91_NavigationView_IsPaneToggleButtonVisible(object instance, object Value) {
        ((global::Microsoft.UI.Xaml.Controls.NavigationView)instance).IsPaneToggleButtonVisible = (bool)Value;
    }
}
}
