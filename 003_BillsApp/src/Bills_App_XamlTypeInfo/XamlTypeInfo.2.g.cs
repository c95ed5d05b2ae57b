#pragma warning disable 108 // new keyword hiding
#pragma warning disable 114 // new keyword hiding
#pragma warning disable 162 // Unreachable code
namespace Bills.App.Bills_App_XamlTypeInfo
{
    internal partial class XamlTypeInfoProvider
    {
        private global::Microsoft.UI.Xaml.Markup.IXamlMember CreateXamlMember(string longMemberName)
        {
            global::Bills.App.Bills_App_XamlTypeInfo.XamlMember xamlMember = null;
            
            switch (longMemberName)
            {
                case "Microsoft.UI.Xaml.Controls.XamlControlsResources.UseCompactResources":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.XamlControlsResources");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "UseCompactResources", "Boolean");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_0_XamlControlsResources_UseCompactResources;
                        xamlMember.Setter = set_0_XamlControlsResources_UseCompactResources;

                }
                break;

                case "Bills.App.Controls.Avatar.Size":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.Avatar");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "Size", "Double");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_1_Avatar_Size;
                        xamlMember.Setter = set_1_Avatar_Size;

                }
                break;

                case "Bills.App.Controls.Avatar.Text":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.Avatar");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "Text", "String");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_2_Avatar_Text;
                        xamlMember.Setter = set_2_Avatar_Text;

                }
                break;

                case "Bills.App.Controls.Avatar.ColorHex":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.Avatar");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "ColorHex", "String");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_3_Avatar_ColorHex;
                        xamlMember.Setter = set_3_Avatar_ColorHex;

                }
                break;

                case "Bills.App.Controls.Avatar.ImageBytes":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.Avatar");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "ImageBytes", "Byte[]");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_4_Avatar_ImageBytes;
                        xamlMember.Setter = set_4_Avatar_ImageBytes;

                }
                break;

                case "Bills.App.Controls.CompanyHeaderCard.Company":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.CompanyHeaderCard");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "Company", "Bills.Core.Data.Company");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_5_CompanyHeaderCard_Company;
                        xamlMember.Setter = set_5_CompanyHeaderCard_Company;

                }
                break;

                case "Bills.App.Controls.CompanyHeaderCard.IsInline":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.CompanyHeaderCard");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "IsInline", "Boolean");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_6_CompanyHeaderCard_IsInline;
                        xamlMember.Setter = set_6_CompanyHeaderCard_IsInline;

                }
                break;

                case "Bills.App.Controls.CompanyHeaderCard.ShowDemoBadge":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.CompanyHeaderCard");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "ShowDemoBadge", "Boolean");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_7_CompanyHeaderCard_ShowDemoBadge;
                        xamlMember.Setter = set_7_CompanyHeaderCard_ShowDemoBadge;

                }
                break;

                case "Bills.App.Controls.CompanyHeaderCard.OpensSwitcher":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.CompanyHeaderCard");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "OpensSwitcher", "Boolean");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_8_CompanyHeaderCard_OpensSwitcher;
                        xamlMember.Setter = set_8_CompanyHeaderCard_OpensSwitcher;

                }
                break;

                case "Bills.App.Controls.EmptyState.Glyph":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.EmptyState");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "Glyph", "String");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_9_EmptyState_Glyph;
                        xamlMember.Setter = set_9_EmptyState_Glyph;

                }
                break;

                case "Bills.App.Controls.EmptyState.Title":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.EmptyState");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "Title", "String");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_10_EmptyState_Title;
                        xamlMember.Setter = set_10_EmptyState_Title;

                }
                break;

                case "Bills.App.Controls.EmptyState.Message":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.EmptyState");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "Message", "String");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_11_EmptyState_Message;
                        xamlMember.Setter = set_11_EmptyState_Message;

                }
                break;

                case "Bills.App.Controls.EmptyState.ButtonText":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.EmptyState");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "ButtonText", "String");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_12_EmptyState_ButtonText;
                        xamlMember.Setter = set_12_EmptyState_ButtonText;

                }
                break;

                case "Bills.App.Controls.EmptyState.Command":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.EmptyState");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "Command", "System.Windows.Input.ICommand");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_13_EmptyState_Command;
                        xamlMember.Setter = set_13_EmptyState_Command;

                }
                break;

                case "Bills.App.Controls.EmptyState.CommandParameter":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.EmptyState");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "CommandParameter", "Object");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_14_EmptyState_CommandParameter;
                        xamlMember.Setter = set_14_EmptyState_CommandParameter;

                }
                break;

                case "Bills.App.Controls.FilterChips.ItemsSource":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.FilterChips");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "ItemsSource", "Object");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_15_FilterChips_ItemsSource;
                        xamlMember.Setter = set_15_FilterChips_ItemsSource;

                }
                break;

                case "Bills.App.Controls.FilterChips.SelectedKey":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.FilterChips");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "SelectedKey", "String");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_16_FilterChips_SelectedKey;
                        xamlMember.Setter = set_16_FilterChips_SelectedKey;

                }
                break;

                case "Bills.App.Controls.FormDateRow.Label":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.FormDateRow");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "Label", "String");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_17_FormDateRow_Label;
                        xamlMember.Setter = set_17_FormDateRow_Label;

                }
                break;

                case "Bills.App.Controls.FormDateRow.Date":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.FormDateRow");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "Date", "System.Nullable`1<System.DateTimeOffset>");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_18_FormDateRow_Date;
                        xamlMember.Setter = set_18_FormDateRow_Date;

                }
                break;

                case "Bills.App.Controls.FormDateRow.DateTimeValue":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.FormDateRow");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "DateTimeValue", "System.Nullable`1<System.DateTime>");
                        xamlMember.Getter = get_19_FormDateRow_DateTimeValue;
                        xamlMember.Setter = set_19_FormDateRow_DateTimeValue;

                }
                break;

                case "Bills.App.Controls.FormDateRow.LocaleName":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.FormDateRow");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "LocaleName", "String");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_20_FormDateRow_LocaleName;
                        xamlMember.Setter = set_20_FormDateRow_LocaleName;

                }
                break;

                case "Bills.App.Controls.FormDateRow.PlaceholderText":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.FormDateRow");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "PlaceholderText", "String");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_21_FormDateRow_PlaceholderText;
                        xamlMember.Setter = set_21_FormDateRow_PlaceholderText;

                }
                break;

                case "Bills.App.Controls.FormMultilineRow.Text":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.FormMultilineRow");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "Text", "String");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_22_FormMultilineRow_Text;
                        xamlMember.Setter = set_22_FormMultilineRow_Text;

                }
                break;

                case "Bills.App.Controls.FormMultilineRow.PlaceholderText":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.FormMultilineRow");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "PlaceholderText", "String");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_23_FormMultilineRow_PlaceholderText;
                        xamlMember.Setter = set_23_FormMultilineRow_PlaceholderText;

                }
                break;

                case "Bills.App.Controls.FormMultilineRow.MinBoxHeight":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.FormMultilineRow");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "MinBoxHeight", "Double");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_24_FormMultilineRow_MinBoxHeight;
                        xamlMember.Setter = set_24_FormMultilineRow_MinBoxHeight;

                }
                break;

                case "Bills.App.Controls.FormMultilineRow.TextBox":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.FormMultilineRow");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "TextBox", "Microsoft.UI.Xaml.Controls.TextBox");

                        xamlMember.Getter = get_25_FormMultilineRow_TextBox;


                    xamlMember.SetIsReadOnly(); 
                }
                break;

                case "Bills.App.Controls.FormPhotoRow.ImageBytes":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.FormPhotoRow");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "ImageBytes", "Byte[]");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_26_FormPhotoRow_ImageBytes;
                        xamlMember.Setter = set_26_FormPhotoRow_ImageBytes;

                }
                break;

                case "Bills.App.Controls.FormPhotoRow.Transform":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.FormPhotoRow");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "Transform", "System.Func`2<Byte[], System.Threading.Tasks.Task`1<Byte[]>>");
                        xamlMember.Getter = get_27_FormPhotoRow_Transform;
                        xamlMember.Setter = set_27_FormPhotoRow_Transform;

                }
                break;

                case "Bills.App.Controls.FormPushRow.Title":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.FormPushRow");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "Title", "String");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_28_FormPushRow_Title;
                        xamlMember.Setter = set_28_FormPushRow_Title;

                }
                break;

                case "Bills.App.Controls.FormPushRow.Subtitle":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.FormPushRow");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "Subtitle", "String");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_29_FormPushRow_Subtitle;
                        xamlMember.Setter = set_29_FormPushRow_Subtitle;

                }
                break;

                case "Bills.App.Controls.FormPushRow.Value":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.FormPushRow");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "Value", "String");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_30_FormPushRow_Value;
                        xamlMember.Setter = set_30_FormPushRow_Value;

                }
                break;

                case "Bills.App.Controls.FormPushRow.IsError":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.FormPushRow");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "IsError", "Boolean");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_31_FormPushRow_IsError;
                        xamlMember.Setter = set_31_FormPushRow_IsError;

                }
                break;

                case "Bills.App.Controls.FormPushRow.Command":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.FormPushRow");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "Command", "System.Windows.Input.ICommand");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_32_FormPushRow_Command;
                        xamlMember.Setter = set_32_FormPushRow_Command;

                }
                break;

                case "Bills.App.Controls.FormPushRow.CommandParameter":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.FormPushRow");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "CommandParameter", "Object");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_33_FormPushRow_CommandParameter;
                        xamlMember.Setter = set_33_FormPushRow_CommandParameter;

                }
                break;

                case "Bills.App.Controls.FormReadOnlyRow.Label":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.FormReadOnlyRow");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "Label", "String");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_34_FormReadOnlyRow_Label;
                        xamlMember.Setter = set_34_FormReadOnlyRow_Label;

                }
                break;

                case "Bills.App.Controls.FormReadOnlyRow.Value":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.FormReadOnlyRow");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "Value", "String");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_35_FormReadOnlyRow_Value;
                        xamlMember.Setter = set_35_FormReadOnlyRow_Value;

                }
                break;

                case "Bills.App.Controls.FormReadOnlyRow.ValueBrush":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.FormReadOnlyRow");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "ValueBrush", "Microsoft.UI.Xaml.Media.Brush");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_36_FormReadOnlyRow_ValueBrush;
                        xamlMember.Setter = set_36_FormReadOnlyRow_ValueBrush;

                }
                break;

                case "Bills.App.Controls.FormReadOnlyRow.ValueBrushKey":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.FormReadOnlyRow");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "ValueBrushKey", "String");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_37_FormReadOnlyRow_ValueBrushKey;
                        xamlMember.Setter = set_37_FormReadOnlyRow_ValueBrushKey;

                }
                break;

                case "Bills.App.Controls.FormReadOnlyRow.IsTabular":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.FormReadOnlyRow");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "IsTabular", "Boolean");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_38_FormReadOnlyRow_IsTabular;
                        xamlMember.Setter = set_38_FormReadOnlyRow_IsTabular;

                }
                break;

                case "Bills.App.Controls.FormTextRow.Label":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.FormTextRow");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "Label", "String");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_39_FormTextRow_Label;
                        xamlMember.Setter = set_39_FormTextRow_Label;

                }
                break;

                case "Bills.App.Controls.FormTextRow.Text":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.FormTextRow");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "Text", "String");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_40_FormTextRow_Text;
                        xamlMember.Setter = set_40_FormTextRow_Text;

                }
                break;

                case "Bills.App.Controls.FormTextRow.PlaceholderText":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.FormTextRow");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "PlaceholderText", "String");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_41_FormTextRow_PlaceholderText;
                        xamlMember.Setter = set_41_FormTextRow_PlaceholderText;

                }
                break;

                case "Bills.App.Controls.FormTextRow.TrailingText":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.FormTextRow");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "TrailingText", "String");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_42_FormTextRow_TrailingText;
                        xamlMember.Setter = set_42_FormTextRow_TrailingText;

                }
                break;

                case "Bills.App.Controls.FormTextRow.IsReadOnly":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.FormTextRow");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "IsReadOnly", "Boolean");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_43_FormTextRow_IsReadOnly;
                        xamlMember.Setter = set_43_FormTextRow_IsReadOnly;

                }
                break;

                case "Bills.App.Controls.FormTextRow.InputScopeName":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.FormTextRow");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "InputScopeName", "String");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_44_FormTextRow_InputScopeName;
                        xamlMember.Setter = set_44_FormTextRow_InputScopeName;

                }
                break;

                case "Bills.App.Controls.FormTextRow.TextBox":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.FormTextRow");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "TextBox", "Microsoft.UI.Xaml.Controls.TextBox");

                        xamlMember.Getter = get_45_FormTextRow_TextBox;


                    xamlMember.SetIsReadOnly(); 
                }
                break;

                case "Bills.App.Controls.FormToggleRow.Title":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.FormToggleRow");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "Title", "String");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_46_FormToggleRow_Title;
                        xamlMember.Setter = set_46_FormToggleRow_Title;

                }
                break;

                case "Bills.App.Controls.FormToggleRow.Subtitle":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.FormToggleRow");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "Subtitle", "String");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_47_FormToggleRow_Subtitle;
                        xamlMember.Setter = set_47_FormToggleRow_Subtitle;

                }
                break;

                case "Bills.App.Controls.FormToggleRow.IsOn":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.FormToggleRow");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "IsOn", "Boolean");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_48_FormToggleRow_IsOn;
                        xamlMember.Setter = set_48_FormToggleRow_IsOn;

                }
                break;

                case "Bills.App.Controls.FormValueRow.Label":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.FormValueRow");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "Label", "String");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_49_FormValueRow_Label;
                        xamlMember.Setter = set_49_FormValueRow_Label;

                }
                break;

                case "Bills.App.Controls.FormValueRow.Text":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.FormValueRow");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "Text", "String");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_50_FormValueRow_Text;
                        xamlMember.Setter = set_50_FormValueRow_Text;

                }
                break;

                case "Bills.App.Controls.FormValueRow.PlaceholderText":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.FormValueRow");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "PlaceholderText", "String");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_51_FormValueRow_PlaceholderText;
                        xamlMember.Setter = set_51_FormValueRow_PlaceholderText;

                }
                break;

                case "Bills.App.Controls.FormValueRow.IsReadOnly":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.FormValueRow");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "IsReadOnly", "Boolean");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_52_FormValueRow_IsReadOnly;
                        xamlMember.Setter = set_52_FormValueRow_IsReadOnly;

                }
                break;

                case "Bills.App.Controls.FormValueRow.InputScopeName":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.FormValueRow");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "InputScopeName", "String");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_53_FormValueRow_InputScopeName;
                        xamlMember.Setter = set_53_FormValueRow_InputScopeName;

                }
                break;

                case "Bills.App.Controls.FormValueRow.TextBox":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.FormValueRow");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "TextBox", "Microsoft.UI.Xaml.Controls.TextBox");

                        xamlMember.Getter = get_54_FormValueRow_TextBox;


                    xamlMember.SetIsReadOnly(); 
                }
                break;

                case "Bills.App.Controls.SectionHeader.Text":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.SectionHeader");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "Text", "String");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_55_SectionHeader_Text;
                        xamlMember.Setter = set_55_SectionHeader_Text;

                }
                break;

                case "Bills.App.Controls.SectionHeader.Trailing":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.SectionHeader");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "Trailing", "String");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_56_SectionHeader_Trailing;
                        xamlMember.Setter = set_56_SectionHeader_Trailing;

                }
                break;

                case "Bills.App.Controls.StatsCard.Title":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.StatsCard");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "Title", "String");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_57_StatsCard_Title;
                        xamlMember.Setter = set_57_StatsCard_Title;

                }
                break;

                case "Bills.App.Controls.StatsCard.ItemsSource":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.StatsCard");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "ItemsSource", "Object");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_58_StatsCard_ItemsSource;
                        xamlMember.Setter = set_58_StatsCard_ItemsSource;

                }
                break;

                case "Bills.App.Controls.StatusDot.State":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.StatusDot");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "State", "Bills.Core.Models.InvoiceState");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_59_StatusDot_State;
                        xamlMember.Setter = set_59_StatusDot_State;

                }
                break;

                case "Bills.App.Controls.StatusDot.Diameter":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.StatusDot");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "Diameter", "Double");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_60_StatusDot_Diameter;
                        xamlMember.Setter = set_60_StatusDot_Diameter;

                }
                break;

                case "Bills.App.Controls.StatusPill.State":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.StatusPill");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "State", "Bills.Core.Models.InvoiceState");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_61_StatusPill_State;
                        xamlMember.Setter = set_61_StatusPill_State;

                }
                break;

                case "Bills.App.Controls.StatusPill.Compact":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.StatusPill");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "Compact", "Boolean");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_62_StatusPill_Compact;
                        xamlMember.Setter = set_62_StatusPill_Compact;

                }
                break;

                case "Bills.App.Controls.TwoPaneLayout.ListPane":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.TwoPaneLayout");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "ListPane", "Object");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_63_TwoPaneLayout_ListPane;
                        xamlMember.Setter = set_63_TwoPaneLayout_ListPane;

                }
                break;

                case "Bills.App.Controls.TwoPaneLayout.DetailPane":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.TwoPaneLayout");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "DetailPane", "Object");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_64_TwoPaneLayout_DetailPane;
                        xamlMember.Setter = set_64_TwoPaneLayout_DetailPane;

                }
                break;

                case "Bills.App.Controls.TwoPaneLayout.ListPaneWidth":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.TwoPaneLayout");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "ListPaneWidth", "Double");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_65_TwoPaneLayout_ListPaneWidth;
                        xamlMember.Setter = set_65_TwoPaneLayout_ListPaneWidth;

                }
                break;

                case "Bills.App.Controls.TwoPaneLayout.CompactWidth":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.TwoPaneLayout");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "CompactWidth", "Double");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_66_TwoPaneLayout_CompactWidth;
                        xamlMember.Setter = set_66_TwoPaneLayout_CompactWidth;

                }
                break;

                case "Bills.App.Controls.TwoPaneLayout.ShowDetail":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.TwoPaneLayout");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "ShowDetail", "Boolean");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_67_TwoPaneLayout_ShowDetail;
                        xamlMember.Setter = set_67_TwoPaneLayout_ShowDetail;

                }
                break;

                case "Bills.App.Controls.TwoPaneLayout.IsCompact":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.TwoPaneLayout");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "IsCompact", "Boolean");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_68_TwoPaneLayout_IsCompact;


                    xamlMember.SetIsReadOnly(); 
                }
                break;

                case "Bills.App.Controls.TwoPaneLayout.BackText":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Controls.TwoPaneLayout");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "BackText", "String");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_69_TwoPaneLayout_BackText;
                        xamlMember.Setter = set_69_TwoPaneLayout_BackText;

                }
                break;

                case "Microsoft.UI.Xaml.Thickness.Left":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Thickness");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "Left", "Double");
                        xamlMember.Getter = get_70_Thickness_Left;
                        xamlMember.Setter = set_70_Thickness_Left;

                }
                break;

                case "Microsoft.UI.Xaml.Thickness.Top":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Thickness");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "Top", "Double");
                        xamlMember.Getter = get_71_Thickness_Top;
                        xamlMember.Setter = set_71_Thickness_Top;

                }
                break;

                case "Microsoft.UI.Xaml.Thickness.Right":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Thickness");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "Right", "Double");
                        xamlMember.Getter = get_72_Thickness_Right;
                        xamlMember.Setter = set_72_Thickness_Right;

                }
                break;

                case "Microsoft.UI.Xaml.Thickness.Bottom":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Thickness");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "Bottom", "Double");
                        xamlMember.Getter = get_73_Thickness_Bottom;
                        xamlMember.Setter = set_73_Thickness_Bottom;

                }
                break;

                case "Windows.UI.Color.A":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Windows.UI.Color");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "A", "Byte");
                        xamlMember.Getter = get_74_Color_A;
                        xamlMember.Setter = set_74_Color_A;

                }
                break;

                case "Windows.UI.Color.R":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Windows.UI.Color");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "R", "Byte");
                        xamlMember.Getter = get_75_Color_R;
                        xamlMember.Setter = set_75_Color_R;

                }
                break;

                case "Windows.UI.Color.G":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Windows.UI.Color");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "G", "Byte");
                        xamlMember.Getter = get_76_Color_G;
                        xamlMember.Setter = set_76_Color_G;

                }
                break;

                case "Windows.UI.Color.B":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Windows.UI.Color");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "B", "Byte");
                        xamlMember.Getter = get_77_Color_B;
                        xamlMember.Setter = set_77_Color_B;

                }
                break;

                case "Microsoft.UI.Xaml.CornerRadius.TopLeft":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.CornerRadius");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "TopLeft", "Double");
                        xamlMember.Getter = get_78_CornerRadius_TopLeft;
                        xamlMember.Setter = set_78_CornerRadius_TopLeft;

                }
                break;

                case "Microsoft.UI.Xaml.CornerRadius.TopRight":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.CornerRadius");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "TopRight", "Double");
                        xamlMember.Getter = get_79_CornerRadius_TopRight;
                        xamlMember.Setter = set_79_CornerRadius_TopRight;

                }
                break;

                case "Microsoft.UI.Xaml.CornerRadius.BottomRight":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.CornerRadius");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "BottomRight", "Double");
                        xamlMember.Getter = get_80_CornerRadius_BottomRight;
                        xamlMember.Setter = set_80_CornerRadius_BottomRight;

                }
                break;

                case "Microsoft.UI.Xaml.CornerRadius.BottomLeft":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.CornerRadius");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "BottomLeft", "Double");
                        xamlMember.Getter = get_81_CornerRadius_BottomLeft;
                        xamlMember.Setter = set_81_CornerRadius_BottomLeft;

                }
                break;

                case "Bills.App.DesignSystem.Converters.BoolToVisibilityConverter.Invert":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.DesignSystem.Converters.BoolToVisibilityConverter");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "Invert", "Boolean");
                        xamlMember.Getter = get_82_BoolToVisibilityConverter_Invert;
                        xamlMember.Setter = set_82_BoolToVisibilityConverter_Invert;

                }
                break;

                case "Bills.App.DesignSystem.Converters.NullToVisibilityConverter.Invert":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.DesignSystem.Converters.NullToVisibilityConverter");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "Invert", "Boolean");
                        xamlMember.Getter = get_83_NullToVisibilityConverter_Invert;
                        xamlMember.Setter = set_83_NullToVisibilityConverter_Invert;

                }
                break;

                case "Bills.App.DesignSystem.Converters.StringNotEmptyToVisibilityConverter.Invert":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.DesignSystem.Converters.StringNotEmptyToVisibilityConverter");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "Invert", "Boolean");
                        xamlMember.Getter = get_84_StringNotEmptyToVisibilityConverter_Invert;
                        xamlMember.Setter = set_84_StringNotEmptyToVisibilityConverter_Invert;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.NavigationView.PaneDisplayMode":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "PaneDisplayMode", "Microsoft.UI.Xaml.Controls.NavigationViewPaneDisplayMode");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_85_NavigationView_PaneDisplayMode;
                        xamlMember.Setter = set_85_NavigationView_PaneDisplayMode;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.NavigationView.CompactModeThresholdWidth":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "CompactModeThresholdWidth", "Double");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_86_NavigationView_CompactModeThresholdWidth;
                        xamlMember.Setter = set_86_NavigationView_CompactModeThresholdWidth;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.NavigationView.ExpandedModeThresholdWidth":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "ExpandedModeThresholdWidth", "Double");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_87_NavigationView_ExpandedModeThresholdWidth;
                        xamlMember.Setter = set_87_NavigationView_ExpandedModeThresholdWidth;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.NavigationView.OpenPaneLength":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "OpenPaneLength", "Double");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_88_NavigationView_OpenPaneLength;
                        xamlMember.Setter = set_88_NavigationView_OpenPaneLength;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.NavigationView.IsSettingsVisible":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "IsSettingsVisible", "Boolean");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_89_NavigationView_IsSettingsVisible;
                        xamlMember.Setter = set_89_NavigationView_IsSettingsVisible;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.NavigationView.IsBackButtonVisible":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "IsBackButtonVisible", "Microsoft.UI.Xaml.Controls.NavigationViewBackButtonVisible");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_90_NavigationView_IsBackButtonVisible;
                        xamlMember.Setter = set_90_NavigationView_IsBackButtonVisible;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.NavigationView.IsPaneToggleButtonVisible":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "IsPaneToggleButtonVisible", "Boolean");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_91_NavigationView_IsPaneToggleButtonVisible;
                        xamlMember.Setter = set_91_NavigationView_IsPaneToggleButtonVisible;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.NavigationView.IsTitleBarAutoPaddingEnabled":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "IsTitleBarAutoPaddingEnabled", "Boolean");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_92_NavigationView_IsTitleBarAutoPaddingEnabled;
                        xamlMember.Setter = set_92_NavigationView_IsTitleBarAutoPaddingEnabled;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.NavigationView.AlwaysShowHeader":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "AlwaysShowHeader", "Boolean");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_93_NavigationView_AlwaysShowHeader;
                        xamlMember.Setter = set_93_NavigationView_AlwaysShowHeader;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.NavigationView.SelectionFollowsFocus":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "SelectionFollowsFocus", "Microsoft.UI.Xaml.Controls.NavigationViewSelectionFollowsFocus");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_94_NavigationView_SelectionFollowsFocus;
                        xamlMember.Setter = set_94_NavigationView_SelectionFollowsFocus;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.NavigationView.PaneHeader":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "PaneHeader", "Microsoft.UI.Xaml.UIElement");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_95_NavigationView_PaneHeader;
                        xamlMember.Setter = set_95_NavigationView_PaneHeader;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.NavigationView.MenuItems":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "MenuItems", "System.Collections.Generic.IList`1<Object>");
                    xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_96_NavigationView_MenuItems;


                    xamlMember.SetIsReadOnly(); 
                }
                break;

                case "Microsoft.UI.Xaml.Controls.NavigationView.PaneFooter":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "PaneFooter", "Microsoft.UI.Xaml.UIElement");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_97_NavigationView_PaneFooter;
                        xamlMember.Setter = set_97_NavigationView_PaneFooter;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.NavigationView.AutoSuggestBox":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "AutoSuggestBox", "Microsoft.UI.Xaml.Controls.AutoSuggestBox");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_98_NavigationView_AutoSuggestBox;
                        xamlMember.Setter = set_98_NavigationView_AutoSuggestBox;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.NavigationView.CompactPaneLength":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "CompactPaneLength", "Double");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_99_NavigationView_CompactPaneLength;
                        xamlMember.Setter = set_99_NavigationView_CompactPaneLength;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.NavigationView.ContentOverlay":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "ContentOverlay", "Microsoft.UI.Xaml.UIElement");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_100_NavigationView_ContentOverlay;
                        xamlMember.Setter = set_100_NavigationView_ContentOverlay;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.NavigationView.DisplayMode":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "DisplayMode", "Microsoft.UI.Xaml.Controls.NavigationViewDisplayMode");
                    xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_101_NavigationView_DisplayMode;


                    xamlMember.SetIsReadOnly(); 
                }
                break;

                case "Microsoft.UI.Xaml.Controls.NavigationView.FooterMenuItems":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "FooterMenuItems", "System.Collections.Generic.IList`1<Object>");
                    xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_102_NavigationView_FooterMenuItems;


                    xamlMember.SetIsReadOnly(); 
                }
                break;

                case "Microsoft.UI.Xaml.Controls.NavigationView.FooterMenuItemsSource":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "FooterMenuItemsSource", "Object");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_103_NavigationView_FooterMenuItemsSource;
                        xamlMember.Setter = set_103_NavigationView_FooterMenuItemsSource;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.NavigationView.Header":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "Header", "Object");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_104_NavigationView_Header;
                        xamlMember.Setter = set_104_NavigationView_Header;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.NavigationView.HeaderTemplate":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "HeaderTemplate", "Microsoft.UI.Xaml.DataTemplate");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_105_NavigationView_HeaderTemplate;
                        xamlMember.Setter = set_105_NavigationView_HeaderTemplate;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.NavigationView.IsBackEnabled":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "IsBackEnabled", "Boolean");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_106_NavigationView_IsBackEnabled;
                        xamlMember.Setter = set_106_NavigationView_IsBackEnabled;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.NavigationView.IsPaneOpen":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "IsPaneOpen", "Boolean");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_107_NavigationView_IsPaneOpen;
                        xamlMember.Setter = set_107_NavigationView_IsPaneOpen;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.NavigationView.IsPaneVisible":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "IsPaneVisible", "Boolean");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_108_NavigationView_IsPaneVisible;
                        xamlMember.Setter = set_108_NavigationView_IsPaneVisible;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.NavigationView.MenuItemContainerStyle":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "MenuItemContainerStyle", "Microsoft.UI.Xaml.Style");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_109_NavigationView_MenuItemContainerStyle;
                        xamlMember.Setter = set_109_NavigationView_MenuItemContainerStyle;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.NavigationView.MenuItemContainerStyleSelector":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "MenuItemContainerStyleSelector", "Microsoft.UI.Xaml.Controls.StyleSelector");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_110_NavigationView_MenuItemContainerStyleSelector;
                        xamlMember.Setter = set_110_NavigationView_MenuItemContainerStyleSelector;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.NavigationView.MenuItemTemplate":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "MenuItemTemplate", "Microsoft.UI.Xaml.DataTemplate");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_111_NavigationView_MenuItemTemplate;
                        xamlMember.Setter = set_111_NavigationView_MenuItemTemplate;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.NavigationView.MenuItemTemplateSelector":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "MenuItemTemplateSelector", "Microsoft.UI.Xaml.Controls.DataTemplateSelector");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_112_NavigationView_MenuItemTemplateSelector;
                        xamlMember.Setter = set_112_NavigationView_MenuItemTemplateSelector;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.NavigationView.MenuItemsSource":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "MenuItemsSource", "Object");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_113_NavigationView_MenuItemsSource;
                        xamlMember.Setter = set_113_NavigationView_MenuItemsSource;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.NavigationView.OverflowLabelMode":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "OverflowLabelMode", "Microsoft.UI.Xaml.Controls.NavigationViewOverflowLabelMode");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_114_NavigationView_OverflowLabelMode;
                        xamlMember.Setter = set_114_NavigationView_OverflowLabelMode;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.NavigationView.PaneCustomContent":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "PaneCustomContent", "Microsoft.UI.Xaml.UIElement");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_115_NavigationView_PaneCustomContent;
                        xamlMember.Setter = set_115_NavigationView_PaneCustomContent;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.NavigationView.PaneTitle":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "PaneTitle", "String");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_116_NavigationView_PaneTitle;
                        xamlMember.Setter = set_116_NavigationView_PaneTitle;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.NavigationView.PaneToggleButtonStyle":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "PaneToggleButtonStyle", "Microsoft.UI.Xaml.Style");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_117_NavigationView_PaneToggleButtonStyle;
                        xamlMember.Setter = set_117_NavigationView_PaneToggleButtonStyle;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.NavigationView.SelectedItem":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "SelectedItem", "Object");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_118_NavigationView_SelectedItem;
                        xamlMember.Setter = set_118_NavigationView_SelectedItem;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.NavigationView.SettingsItem":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "SettingsItem", "Object");
                    xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_119_NavigationView_SettingsItem;


                    xamlMember.SetIsReadOnly(); 
                }
                break;

                case "Microsoft.UI.Xaml.Controls.NavigationView.ShoulderNavigationEnabled":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "ShoulderNavigationEnabled", "Microsoft.UI.Xaml.Controls.NavigationViewShoulderNavigationEnabled");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_120_NavigationView_ShoulderNavigationEnabled;
                        xamlMember.Setter = set_120_NavigationView_ShoulderNavigationEnabled;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.NavigationView.TemplateSettings":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationView");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "TemplateSettings", "Microsoft.UI.Xaml.Controls.NavigationViewTemplateSettings");
                    xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_121_NavigationView_TemplateSettings;


                    xamlMember.SetIsReadOnly(); 
                }
                break;

                case "Microsoft.UI.Xaml.Controls.NavigationViewItem.Icon":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationViewItem");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "Icon", "Microsoft.UI.Xaml.Controls.IconElement");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_122_NavigationViewItem_Icon;
                        xamlMember.Setter = set_122_NavigationViewItem_Icon;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.NavigationViewItem.CompactPaneLength":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationViewItem");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "CompactPaneLength", "Double");
                    xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_123_NavigationViewItem_CompactPaneLength;


                    xamlMember.SetIsReadOnly(); 
                }
                break;

                case "Microsoft.UI.Xaml.Controls.NavigationViewItem.HasUnrealizedChildren":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationViewItem");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "HasUnrealizedChildren", "Boolean");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_124_NavigationViewItem_HasUnrealizedChildren;
                        xamlMember.Setter = set_124_NavigationViewItem_HasUnrealizedChildren;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.NavigationViewItem.InfoBadge":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationViewItem");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "InfoBadge", "Microsoft.UI.Xaml.Controls.InfoBadge");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_125_NavigationViewItem_InfoBadge;
                        xamlMember.Setter = set_125_NavigationViewItem_InfoBadge;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.NavigationViewItem.IsChildSelected":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationViewItem");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "IsChildSelected", "Boolean");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_126_NavigationViewItem_IsChildSelected;
                        xamlMember.Setter = set_126_NavigationViewItem_IsChildSelected;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.NavigationViewItem.IsExpanded":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationViewItem");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "IsExpanded", "Boolean");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_127_NavigationViewItem_IsExpanded;
                        xamlMember.Setter = set_127_NavigationViewItem_IsExpanded;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.NavigationViewItem.MenuItems":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationViewItem");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "MenuItems", "System.Collections.Generic.IList`1<Object>");
                    xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_128_NavigationViewItem_MenuItems;


                    xamlMember.SetIsReadOnly(); 
                }
                break;

                case "Microsoft.UI.Xaml.Controls.NavigationViewItem.MenuItemsSource":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationViewItem");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "MenuItemsSource", "Object");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_129_NavigationViewItem_MenuItemsSource;
                        xamlMember.Setter = set_129_NavigationViewItem_MenuItemsSource;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.NavigationViewItem.SelectsOnInvoked":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationViewItem");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "SelectsOnInvoked", "Boolean");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_130_NavigationViewItem_SelectsOnInvoked;
                        xamlMember.Setter = set_130_NavigationViewItem_SelectsOnInvoked;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.NavigationViewItemBase.IsSelected":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.NavigationViewItemBase");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "IsSelected", "Boolean");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_131_NavigationViewItemBase_IsSelected;
                        xamlMember.Setter = set_131_NavigationViewItemBase_IsSelected;

                }
                break;

                case "Bills.App.Views.Customers.CustomerDetailView.ViewModel":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Views.Customers.CustomerDetailView");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "ViewModel", "Bills.App.ViewModels.Customers.CustomerDetailViewModel");
                    xamlMember.Getter = get_132_CustomerDetailView_ViewModel;

                    xamlMember.SetIsReadOnly(); 
                }
                break;

                case "Microsoft.UI.Xaml.Controls.InfoBar.Content":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.InfoBar");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "Content", "Object");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_133_InfoBar_Content;
                        xamlMember.Setter = set_133_InfoBar_Content;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.InfoBar.Severity":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.InfoBar");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "Severity", "Microsoft.UI.Xaml.Controls.InfoBarSeverity");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_134_InfoBar_Severity;
                        xamlMember.Setter = set_134_InfoBar_Severity;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.InfoBar.IsOpen":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.InfoBar");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "IsOpen", "Boolean");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_135_InfoBar_IsOpen;
                        xamlMember.Setter = set_135_InfoBar_IsOpen;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.InfoBar.IsClosable":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.InfoBar");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "IsClosable", "Boolean");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_136_InfoBar_IsClosable;
                        xamlMember.Setter = set_136_InfoBar_IsClosable;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.InfoBar.ActionButton":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.InfoBar");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "ActionButton", "Microsoft.UI.Xaml.Controls.Primitives.ButtonBase");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_137_InfoBar_ActionButton;
                        xamlMember.Setter = set_137_InfoBar_ActionButton;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.InfoBar.CloseButtonCommand":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.InfoBar");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "CloseButtonCommand", "System.Windows.Input.ICommand");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_138_InfoBar_CloseButtonCommand;
                        xamlMember.Setter = set_138_InfoBar_CloseButtonCommand;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.InfoBar.CloseButtonCommandParameter":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.InfoBar");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "CloseButtonCommandParameter", "Object");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_139_InfoBar_CloseButtonCommandParameter;
                        xamlMember.Setter = set_139_InfoBar_CloseButtonCommandParameter;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.InfoBar.CloseButtonStyle":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.InfoBar");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "CloseButtonStyle", "Microsoft.UI.Xaml.Style");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_140_InfoBar_CloseButtonStyle;
                        xamlMember.Setter = set_140_InfoBar_CloseButtonStyle;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.InfoBar.ContentTemplate":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.InfoBar");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "ContentTemplate", "Microsoft.UI.Xaml.DataTemplate");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_141_InfoBar_ContentTemplate;
                        xamlMember.Setter = set_141_InfoBar_ContentTemplate;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.InfoBar.IconSource":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.InfoBar");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "IconSource", "Microsoft.UI.Xaml.Controls.IconSource");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_142_InfoBar_IconSource;
                        xamlMember.Setter = set_142_InfoBar_IconSource;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.InfoBar.IsIconVisible":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.InfoBar");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "IsIconVisible", "Boolean");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_143_InfoBar_IsIconVisible;
                        xamlMember.Setter = set_143_InfoBar_IsIconVisible;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.InfoBar.Message":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.InfoBar");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "Message", "String");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_144_InfoBar_Message;
                        xamlMember.Setter = set_144_InfoBar_Message;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.InfoBar.TemplateSettings":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.InfoBar");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "TemplateSettings", "Microsoft.UI.Xaml.Controls.InfoBarTemplateSettings");
                    xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_145_InfoBar_TemplateSettings;


                    xamlMember.SetIsReadOnly(); 
                }
                break;

                case "Microsoft.UI.Xaml.Controls.InfoBar.Title":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.InfoBar");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "Title", "String");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_146_InfoBar_Title;
                        xamlMember.Setter = set_146_InfoBar_Title;

                }
                break;

                case "Bills.App.Views.Customers.CustomerEditorDialog.ViewModel":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Views.Customers.CustomerEditorDialog");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "ViewModel", "Bills.App.ViewModels.Customers.CustomerEditorViewModel");
                    xamlMember.Getter = get_147_CustomerEditorDialog_ViewModel;

                    xamlMember.SetIsReadOnly(); 
                }
                break;

                case "Bills.App.Views.Customers.CustomerEditorDialog.SavedCustomer":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Views.Customers.CustomerEditorDialog");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "SavedCustomer", "Bills.Core.Data.Customer");
                    xamlMember.Getter = get_148_CustomerEditorDialog_SavedCustomer;

                    xamlMember.SetIsReadOnly(); 
                }
                break;

                case "Bills.App.Views.Customers.CustomersPage.ViewModel":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Views.Customers.CustomersPage");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "ViewModel", "Bills.App.ViewModels.Customers.CustomersViewModel");
                    xamlMember.Getter = get_149_CustomersPage_ViewModel;

                    xamlMember.SetIsReadOnly(); 
                }
                break;

                case "Microsoft.UI.Xaml.Controls.ProgressRing.IsActive":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ProgressRing");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "IsActive", "Boolean");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_150_ProgressRing_IsActive;
                        xamlMember.Setter = set_150_ProgressRing_IsActive;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.ProgressRing.IsIndeterminate":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ProgressRing");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "IsIndeterminate", "Boolean");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_151_ProgressRing_IsIndeterminate;
                        xamlMember.Setter = set_151_ProgressRing_IsIndeterminate;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.ProgressRing.Maximum":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ProgressRing");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "Maximum", "Double");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_152_ProgressRing_Maximum;
                        xamlMember.Setter = set_152_ProgressRing_Maximum;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.ProgressRing.Minimum":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ProgressRing");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "Minimum", "Double");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_153_ProgressRing_Minimum;
                        xamlMember.Setter = set_153_ProgressRing_Minimum;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.ProgressRing.TemplateSettings":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ProgressRing");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "TemplateSettings", "Microsoft.UI.Xaml.Controls.ProgressRingTemplateSettings");
                        xamlMember.Getter = get_154_ProgressRing_TemplateSettings;

                    xamlMember.SetIsReadOnly(); 
                }
                break;

                case "Microsoft.UI.Xaml.Controls.ProgressRing.Value":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ProgressRing");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "Value", "Double");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_155_ProgressRing_Value;
                        xamlMember.Setter = set_155_ProgressRing_Value;

                }
                break;

                case "Bills.App.Views.Invoices.InvoiceDetailView.ViewModel":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Views.Invoices.InvoiceDetailView");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "ViewModel", "Bills.App.ViewModels.Invoices.InvoiceDetailViewModel");
                    xamlMember.Getter = get_156_InvoiceDetailView_ViewModel;

                    xamlMember.SetIsReadOnly(); 
                }
                break;

                case "Bills.App.Views.Invoices.ItemQuantityStepper.Row":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Views.Invoices.ItemQuantityStepper");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "Row", "Object");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_157_ItemQuantityStepper_Row;
                        xamlMember.Setter = set_157_ItemQuantityStepper_Row;

                }
                break;

                case "Bills.App.Views.Invoices.InvoicesPage.ViewModel":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Views.Invoices.InvoicesPage");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "ViewModel", "Bills.App.ViewModels.Invoices.InvoicesViewModel");
                    xamlMember.Getter = get_158_InvoicesPage_ViewModel;

                    xamlMember.SetIsReadOnly(); 
                }
                break;

                case "Bills.App.Views.Items.ItemDetailView.ViewModel":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Views.Items.ItemDetailView");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "ViewModel", "Bills.App.ViewModels.Items.ItemDetailViewModel");
                    xamlMember.Getter = get_159_ItemDetailView_ViewModel;

                    xamlMember.SetIsReadOnly(); 
                }
                break;

                case "Bills.App.Views.Items.ItemEditorDialog.ViewModel":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Views.Items.ItemEditorDialog");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "ViewModel", "Bills.App.ViewModels.Items.ItemEditorViewModel");
                    xamlMember.Getter = get_160_ItemEditorDialog_ViewModel;

                    xamlMember.SetIsReadOnly(); 
                }
                break;

                case "Bills.App.Views.Items.ItemEditorDialog.SavedItem":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Views.Items.ItemEditorDialog");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "SavedItem", "Bills.Core.Data.Item");
                    xamlMember.Getter = get_161_ItemEditorDialog_SavedItem;

                    xamlMember.SetIsReadOnly(); 
                }
                break;

                case "Microsoft.UI.Xaml.Controls.RadioMenuFlyoutItem.GroupName":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.RadioMenuFlyoutItem");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "GroupName", "String");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_162_RadioMenuFlyoutItem_GroupName;
                        xamlMember.Setter = set_162_RadioMenuFlyoutItem_GroupName;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.RadioMenuFlyoutItem.IsChecked":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.RadioMenuFlyoutItem");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "IsChecked", "Boolean");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_163_RadioMenuFlyoutItem_IsChecked;
                        xamlMember.Setter = set_163_RadioMenuFlyoutItem_IsChecked;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.RadioMenuFlyoutItem.AreCheckStatesEnabled":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.RadioMenuFlyoutItem");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "AreCheckStatesEnabled", "Boolean");
                    xamlMember.SetTargetTypeName("Microsoft.UI.Xaml.Controls.MenuFlyoutSubItem");
                    xamlMember.SetIsDependencyProperty();
                    xamlMember.SetIsAttachable();
                        xamlMember.Getter = get_164_RadioMenuFlyoutItem_AreCheckStatesEnabled;
                        xamlMember.Setter = set_164_RadioMenuFlyoutItem_AreCheckStatesEnabled;

                }
                break;

                case "Bills.App.Views.Items.ItemsPage.ViewModel":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Views.Items.ItemsPage");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "ViewModel", "Bills.App.ViewModels.Items.ItemsViewModel");
                    xamlMember.Getter = get_165_ItemsPage_ViewModel;

                    xamlMember.SetIsReadOnly(); 
                }
                break;

                case "Bills.App.Views.Reports.ReportCardHeader.Title":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Views.Reports.ReportCardHeader");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "Title", "String");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_166_ReportCardHeader_Title;
                        xamlMember.Setter = set_166_ReportCardHeader_Title;

                }
                break;

                case "Bills.App.Views.Reports.ReportCardHeader.Caption":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Views.Reports.ReportCardHeader");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "Caption", "String");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_167_ReportCardHeader_Caption;
                        xamlMember.Setter = set_167_ReportCardHeader_Caption;

                }
                break;

                case "Bills.App.Views.Reports.ReportCardHeader.Glyph":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Views.Reports.ReportCardHeader");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "Glyph", "String");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_168_ReportCardHeader_Glyph;
                        xamlMember.Setter = set_168_ReportCardHeader_Glyph;

                }
                break;

                case "Bills.App.Views.Reports.ReportDetailView.ViewModel":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Views.Reports.ReportDetailView");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "ViewModel", "Bills.App.ViewModels.Reports.ReportDetailViewModel");
                    xamlMember.Getter = get_169_ReportDetailView_ViewModel;

                    xamlMember.SetIsReadOnly(); 
                }
                break;

                case "Microsoft.UI.Xaml.Controls.RefreshContainer.PullDirection":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.RefreshContainer");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "PullDirection", "Microsoft.UI.Xaml.Controls.RefreshPullDirection");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_170_RefreshContainer_PullDirection;
                        xamlMember.Setter = set_170_RefreshContainer_PullDirection;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.RefreshContainer.Visualizer":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.RefreshContainer");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "Visualizer", "Microsoft.UI.Xaml.Controls.RefreshVisualizer");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_171_RefreshContainer_Visualizer;
                        xamlMember.Setter = set_171_RefreshContainer_Visualizer;

                }
                break;

                case "Bills.App.Views.Reports.ReportsPage.ViewModel":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Views.Reports.ReportsPage");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "ViewModel", "Bills.App.ViewModels.Reports.ReportsViewModel");
                    xamlMember.Getter = get_172_ReportsPage_ViewModel;

                    xamlMember.SetIsReadOnly(); 
                }
                break;

                case "Microsoft.UI.Xaml.Controls.ColorPicker.IsAlphaEnabled":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ColorPicker");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "IsAlphaEnabled", "Boolean");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_173_ColorPicker_IsAlphaEnabled;
                        xamlMember.Setter = set_173_ColorPicker_IsAlphaEnabled;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.ColorPicker.IsMoreButtonVisible":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ColorPicker");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "IsMoreButtonVisible", "Boolean");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_174_ColorPicker_IsMoreButtonVisible;
                        xamlMember.Setter = set_174_ColorPicker_IsMoreButtonVisible;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.ColorPicker.IsColorSliderVisible":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ColorPicker");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "IsColorSliderVisible", "Boolean");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_175_ColorPicker_IsColorSliderVisible;
                        xamlMember.Setter = set_175_ColorPicker_IsColorSliderVisible;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.ColorPicker.IsColorChannelTextInputVisible":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ColorPicker");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "IsColorChannelTextInputVisible", "Boolean");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_176_ColorPicker_IsColorChannelTextInputVisible;
                        xamlMember.Setter = set_176_ColorPicker_IsColorChannelTextInputVisible;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.ColorPicker.IsHexInputVisible":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ColorPicker");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "IsHexInputVisible", "Boolean");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_177_ColorPicker_IsHexInputVisible;
                        xamlMember.Setter = set_177_ColorPicker_IsHexInputVisible;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.ColorPicker.Color":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ColorPicker");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "Color", "Windows.UI.Color");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_178_ColorPicker_Color;
                        xamlMember.Setter = set_178_ColorPicker_Color;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.ColorPicker.ColorSpectrumComponents":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ColorPicker");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "ColorSpectrumComponents", "Microsoft.UI.Xaml.Controls.ColorSpectrumComponents");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_179_ColorPicker_ColorSpectrumComponents;
                        xamlMember.Setter = set_179_ColorPicker_ColorSpectrumComponents;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.ColorPicker.ColorSpectrumShape":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ColorPicker");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "ColorSpectrumShape", "Microsoft.UI.Xaml.Controls.ColorSpectrumShape");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_180_ColorPicker_ColorSpectrumShape;
                        xamlMember.Setter = set_180_ColorPicker_ColorSpectrumShape;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.ColorPicker.IsAlphaSliderVisible":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ColorPicker");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "IsAlphaSliderVisible", "Boolean");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_181_ColorPicker_IsAlphaSliderVisible;
                        xamlMember.Setter = set_181_ColorPicker_IsAlphaSliderVisible;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.ColorPicker.IsAlphaTextInputVisible":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ColorPicker");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "IsAlphaTextInputVisible", "Boolean");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_182_ColorPicker_IsAlphaTextInputVisible;
                        xamlMember.Setter = set_182_ColorPicker_IsAlphaTextInputVisible;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.ColorPicker.IsColorPreviewVisible":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ColorPicker");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "IsColorPreviewVisible", "Boolean");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_183_ColorPicker_IsColorPreviewVisible;
                        xamlMember.Setter = set_183_ColorPicker_IsColorPreviewVisible;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.ColorPicker.IsColorSpectrumVisible":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ColorPicker");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "IsColorSpectrumVisible", "Boolean");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_184_ColorPicker_IsColorSpectrumVisible;
                        xamlMember.Setter = set_184_ColorPicker_IsColorSpectrumVisible;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.ColorPicker.MaxHue":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ColorPicker");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "MaxHue", "Int32");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_185_ColorPicker_MaxHue;
                        xamlMember.Setter = set_185_ColorPicker_MaxHue;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.ColorPicker.MaxSaturation":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ColorPicker");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "MaxSaturation", "Int32");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_186_ColorPicker_MaxSaturation;
                        xamlMember.Setter = set_186_ColorPicker_MaxSaturation;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.ColorPicker.MaxValue":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ColorPicker");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "MaxValue", "Int32");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_187_ColorPicker_MaxValue;
                        xamlMember.Setter = set_187_ColorPicker_MaxValue;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.ColorPicker.MinHue":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ColorPicker");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "MinHue", "Int32");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_188_ColorPicker_MinHue;
                        xamlMember.Setter = set_188_ColorPicker_MinHue;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.ColorPicker.MinSaturation":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ColorPicker");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "MinSaturation", "Int32");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_189_ColorPicker_MinSaturation;
                        xamlMember.Setter = set_189_ColorPicker_MinSaturation;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.ColorPicker.MinValue":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ColorPicker");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "MinValue", "Int32");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_190_ColorPicker_MinValue;
                        xamlMember.Setter = set_190_ColorPicker_MinValue;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.ColorPicker.Orientation":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ColorPicker");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "Orientation", "Microsoft.UI.Xaml.Controls.Orientation");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_191_ColorPicker_Orientation;
                        xamlMember.Setter = set_191_ColorPicker_Orientation;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.ColorPicker.PreviousColor":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.ColorPicker");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "PreviousColor", "System.Nullable`1<Windows.UI.Color>");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_192_ColorPicker_PreviousColor;
                        xamlMember.Setter = set_192_ColorPicker_PreviousColor;

                }
                break;

                case "Bills.App.Views.Settings.BrandColourRow.Title":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Views.Settings.BrandColourRow");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "Title", "String");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_193_BrandColourRow_Title;
                        xamlMember.Setter = set_193_BrandColourRow_Title;

                }
                break;

                case "Bills.App.Views.Settings.BrandColourRow.ColorHex":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Views.Settings.BrandColourRow");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "ColorHex", "String");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_194_BrandColourRow_ColorHex;
                        xamlMember.Setter = set_194_BrandColourRow_ColorHex;

                }
                break;

                case "Bills.App.Views.Settings.BrandColourRow.Swatches":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Views.Settings.BrandColourRow");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "Swatches", "System.Collections.Generic.IReadOnlyList`1<String>");
                        xamlMember.Getter = get_195_BrandColourRow_Swatches;
                        xamlMember.Setter = set_195_BrandColourRow_Swatches;

                }
                break;

                case "Bills.App.Views.Settings.CompaniesListView.ViewModel":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Views.Settings.CompaniesListView");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "ViewModel", "Bills.App.ViewModels.Settings.CompaniesListViewModel");
                    xamlMember.Getter = get_196_CompaniesListView_ViewModel;

                    xamlMember.SetIsReadOnly(); 
                }
                break;

                case "Bills.App.Views.Settings.ValuePickerRow.Label":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Views.Settings.ValuePickerRow");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "Label", "String");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_197_ValuePickerRow_Label;
                        xamlMember.Setter = set_197_ValuePickerRow_Label;

                }
                break;

                case "Bills.App.Views.Settings.ValuePickerRow.DisplayText":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Views.Settings.ValuePickerRow");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "DisplayText", "String");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_198_ValuePickerRow_DisplayText;
                        xamlMember.Setter = set_198_ValuePickerRow_DisplayText;

                }
                break;

                case "Bills.App.Views.Settings.ValuePickerRow.SelectedValue":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Views.Settings.ValuePickerRow");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "SelectedValue", "String");
                        xamlMember.Getter = get_199_ValuePickerRow_SelectedValue;
                        xamlMember.Setter = set_199_ValuePickerRow_SelectedValue;

                }
                break;

                case "Bills.App.Views.Settings.ValuePickerRow.Options":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Views.Settings.ValuePickerRow");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "Options", "System.Collections.Generic.IReadOnlyList`1<Bills.App.ViewModels.Settings.PickerOption>");
                        xamlMember.Getter = get_200_ValuePickerRow_Options;
                        xamlMember.Setter = set_200_ValuePickerRow_Options;

                }
                break;

                case "Bills.App.Views.Settings.CompanyEditorDialog.ViewModel":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Views.Settings.CompanyEditorDialog");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "ViewModel", "Bills.App.ViewModels.Settings.CompanyEditorViewModel");
                    xamlMember.Getter = get_201_CompanyEditorDialog_ViewModel;

                    xamlMember.SetIsReadOnly(); 
                }
                break;

                case "Bills.App.Views.Settings.CompanyEditorDialog.Outcome":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Views.Settings.CompanyEditorDialog");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "Outcome", "Bills.App.Views.Settings.CompanyEditorOutcome");
                    xamlMember.Getter = get_202_CompanyEditorDialog_Outcome;

                    xamlMember.SetIsReadOnly(); 
                }
                break;

                case "Bills.App.Views.Settings.PaymentTermsView.ViewModel":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Views.Settings.PaymentTermsView");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "ViewModel", "Bills.App.ViewModels.Settings.PaymentTermsViewModel");
                    xamlMember.Getter = get_203_PaymentTermsView_ViewModel;

                    xamlMember.SetIsReadOnly(); 
                }
                break;

                case "Bills.App.Views.Settings.SettingsRow.Glyph":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Views.Settings.SettingsRow");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "Glyph", "String");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_204_SettingsRow_Glyph;
                        xamlMember.Setter = set_204_SettingsRow_Glyph;

                }
                break;

                case "Bills.App.Views.Settings.SettingsRow.Title":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Views.Settings.SettingsRow");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "Title", "String");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_205_SettingsRow_Title;
                        xamlMember.Setter = set_205_SettingsRow_Title;

                }
                break;

                case "Bills.App.Views.Settings.SettingsRow.Subtitle":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Views.Settings.SettingsRow");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "Subtitle", "String");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_206_SettingsRow_Subtitle;
                        xamlMember.Setter = set_206_SettingsRow_Subtitle;

                }
                break;

                case "Bills.App.Views.Settings.SettingsRow.IsSelected":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Views.Settings.SettingsRow");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "IsSelected", "Boolean");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_207_SettingsRow_IsSelected;
                        xamlMember.Setter = set_207_SettingsRow_IsSelected;

                }
                break;

                case "Bills.App.Views.Settings.SettingsRow.HasToggle":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Views.Settings.SettingsRow");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "HasToggle", "Boolean");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_208_SettingsRow_HasToggle;
                        xamlMember.Setter = set_208_SettingsRow_HasToggle;

                }
                break;

                case "Bills.App.Views.Settings.SettingsRow.IsOn":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Views.Settings.SettingsRow");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "IsOn", "Boolean");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_209_SettingsRow_IsOn;
                        xamlMember.Setter = set_209_SettingsRow_IsOn;

                }
                break;

                case "Bills.App.Views.Settings.SettingsRow.ShowChevron":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Views.Settings.SettingsRow");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "ShowChevron", "Boolean");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_210_SettingsRow_ShowChevron;
                        xamlMember.Setter = set_210_SettingsRow_ShowChevron;

                }
                break;

                case "Bills.App.Views.Settings.SettingsPage.ViewModel":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Views.Settings.SettingsPage");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "ViewModel", "Bills.App.ViewModels.Settings.SettingsViewModel");
                    xamlMember.Getter = get_211_SettingsPage_ViewModel;

                    xamlMember.SetIsReadOnly(); 
                }
                break;

                case "Bills.App.Views.Settings.TaxRatesView.ViewModel":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Views.Settings.TaxRatesView");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "ViewModel", "Bills.App.ViewModels.Settings.TaxRatesViewModel");
                    xamlMember.Getter = get_212_TaxRatesView_ViewModel;

                    xamlMember.SetIsReadOnly(); 
                }
                break;

                case "Bills.App.Views.Settings.TemplateEditorView.ViewModel":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Views.Settings.TemplateEditorView");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "ViewModel", "Bills.App.ViewModels.Settings.TemplateEditorViewModel");
                    xamlMember.Getter = get_213_TemplateEditorView_ViewModel;

                    xamlMember.SetIsReadOnly(); 
                }
                break;

                case "Bills.App.Views.Settings.TemplateEditorView.CompanyName":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Bills.App.Views.Settings.TemplateEditorView");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "CompanyName", "String");
                    xamlMember.Getter = get_214_TemplateEditorView_CompanyName;

                    xamlMember.SetIsReadOnly(); 
                }
                break;

                case "Microsoft.UI.Xaml.Controls.TreeViewNode.Children":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.TreeViewNode");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "Children", "System.Collections.Generic.IList`1<Microsoft.UI.Xaml.Controls.TreeViewNode>");
                    xamlMember.Getter = get_215_TreeViewNode_Children;

                    xamlMember.SetIsReadOnly(); 
                }
                break;

                case "Microsoft.UI.Xaml.Controls.TreeViewNode.Content":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.TreeViewNode");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "Content", "Object");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_216_TreeViewNode_Content;
                        xamlMember.Setter = set_216_TreeViewNode_Content;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.TreeViewNode.Depth":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.TreeViewNode");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "Depth", "Int32");
                    xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_217_TreeViewNode_Depth;


                    xamlMember.SetIsReadOnly(); 
                }
                break;

                case "Microsoft.UI.Xaml.Controls.TreeViewNode.HasChildren":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.TreeViewNode");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "HasChildren", "Boolean");
                    xamlMember.SetIsDependencyProperty();
                        xamlMember.Getter = get_218_TreeViewNode_HasChildren;


                    xamlMember.SetIsReadOnly(); 
                }
                break;

                case "Microsoft.UI.Xaml.Controls.TreeViewNode.HasUnrealizedChildren":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.TreeViewNode");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "HasUnrealizedChildren", "Boolean");
                        xamlMember.Getter = get_219_TreeViewNode_HasUnrealizedChildren;
                        xamlMember.Setter = set_219_TreeViewNode_HasUnrealizedChildren;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.TreeViewNode.IsExpanded":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.TreeViewNode");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "IsExpanded", "Boolean");
                    xamlMember.SetIsDependencyProperty();

                        xamlMember.Getter = get_220_TreeViewNode_IsExpanded;
                        xamlMember.Setter = set_220_TreeViewNode_IsExpanded;

                }
                break;

                case "Microsoft.UI.Xaml.Controls.TreeViewNode.Parent":
                {
                    var userType = (global::Bills.App.Bills_App_XamlTypeInfo.XamlUserType)GetXamlTypeByName("Microsoft.UI.Xaml.Controls.TreeViewNode");

                    xamlMember = new global::Bills.App.Bills_App_XamlTypeInfo.XamlMember(this, "Parent", "Microsoft.UI.Xaml.Controls.TreeViewNode");
                        xamlMember.Getter = get_221_TreeViewNode_Parent;

                    xamlMember.SetIsReadOnly(); 
                }
                break;
            }
            return xamlMember;
        }
    }
}
