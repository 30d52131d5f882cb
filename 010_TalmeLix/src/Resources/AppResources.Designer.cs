namespace TalmeLix.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class AppResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal AppResources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TalmeLix.Resources.AppResources", typeof(AppResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        public static string action_remove_notification { get { return ResourceManager.GetString("action_remove_notification", resourceCulture); } }
        public static string action_unsubscribe_notification { get { return ResourceManager.GetString("action_unsubscribe_notification", resourceCulture); } }
        public static string bottom_bar_invoices { get { return ResourceManager.GetString("bottom_bar_invoices", resourceCulture); } }
        public static string bottom_bar_more { get { return ResourceManager.GetString("bottom_bar_more", resourceCulture); } }
        public static string bottom_bar_notifications { get { return ResourceManager.GetString("bottom_bar_notifications", resourceCulture); } }
        public static string bottom_bar_shipments { get { return ResourceManager.GetString("bottom_bar_shipments", resourceCulture); } }
        public static string button_accept { get { return ResourceManager.GetString("button_accept", resourceCulture); } }
        public static string button_cancel { get { return ResourceManager.GetString("button_cancel", resourceCulture); } }
        public static string button_channel_email { get { return ResourceManager.GetString("button_channel_email", resourceCulture); } }
        public static string button_channel_none { get { return ResourceManager.GetString("button_channel_none", resourceCulture); } }
        public static string button_channel_push { get { return ResourceManager.GetString("button_channel_push", resourceCulture); } }
        public static string button_channel_sms { get { return ResourceManager.GetString("button_channel_sms", resourceCulture); } }
        public static string button_decline { get { return ResourceManager.GetString("button_decline", resourceCulture); } }
        public static string button_done { get { return ResourceManager.GetString("button_done", resourceCulture); } }
        public static string button_not_now { get { return ResourceManager.GetString("button_not_now", resourceCulture); } }
        public static string button_ok { get { return ResourceManager.GetString("button_ok", resourceCulture); } }
        public static string button_skip { get { return ResourceManager.GetString("button_skip", resourceCulture); } }
        public static string button_skip_version { get { return ResourceManager.GetString("button_skip_version", resourceCulture); } }
        public static string button_undo { get { return ResourceManager.GetString("button_undo", resourceCulture); } }
        public static string button_update { get { return ResourceManager.GetString("button_update", resourceCulture); } }
        public static string button_update_now { get { return ResourceManager.GetString("button_update_now", resourceCulture); } }
        public static string dialog_login_page { get { return ResourceManager.GetString("dialog_login_page", resourceCulture); } }
        public static string dialog_terms_of_use_link { get { return ResourceManager.GetString("dialog_terms_of_use_link", resourceCulture); } }
        public static string dialog_terms_of_use_message { get { return ResourceManager.GetString("dialog_terms_of_use_message", resourceCulture); } }
        public static string dialog_title_success_forgot_password { get { return ResourceManager.GetString("dialog_title_success_forgot_password", resourceCulture); } }
        public static string dialog_version_message_breaking { get { return ResourceManager.GetString("dialog_version_message_breaking", resourceCulture); } }
        public static string dialog_version_title { get { return ResourceManager.GetString("dialog_version_title", resourceCulture); } }
        public static string dialog_version_title_breaking { get { return ResourceManager.GetString("dialog_version_title_breaking", resourceCulture); } }
        public static string info_impersionationexpired_text { get { return ResourceManager.GetString("info_impersionationexpired_text", resourceCulture); } }
        public static string info_impersonationexpired_title { get { return ResourceManager.GetString("info_impersonationexpired_title", resourceCulture); } }
        public static string info_shipmenttimeline_emission { get { return ResourceManager.GetString("info_shipmenttimeline_emission", resourceCulture); } }
        public static string info_shipmenttimeline_emission_link { get { return ResourceManager.GetString("info_shipmenttimeline_emission_link", resourceCulture); } }
        public static string info_shipmenttimeline_temperature { get { return ResourceManager.GetString("info_shipmenttimeline_temperature", resourceCulture); } }
        public static string info_shipmenttimeline_temperature_link { get { return ResourceManager.GetString("info_shipmenttimeline_temperature_link", resourceCulture); } }
        public static string invoice_status_open { get { return ResourceManager.GetString("invoice_status_open", resourceCulture); } }
        public static string invoice_status_overdue { get { return ResourceManager.GetString("invoice_status_overdue", resourceCulture); } }
        public static string invoice_status_paid { get { return ResourceManager.GetString("invoice_status_paid", resourceCulture); } }
        public static string invoice_status_processing { get { return ResourceManager.GetString("invoice_status_processing", resourceCulture); } }
        public static string label_activityfeed_earlier { get { return ResourceManager.GetString("label_activityfeed_earlier", resourceCulture); } }
        public static string label_activityfeed_lastday { get { return ResourceManager.GetString("label_activityfeed_lastday", resourceCulture); } }
        public static string label_actual_arrivaldate { get { return ResourceManager.GetString("label_actual_arrivaldate", resourceCulture); } }
        public static string label_actual_departuredate { get { return ResourceManager.GetString("label_actual_departuredate", resourceCulture); } }
        public static string label_changing_language { get { return ResourceManager.GetString("label_changing_language", resourceCulture); } }
        public static string label_changing_region { get { return ResourceManager.GetString("label_changing_region", resourceCulture); } }
        public static string label_enable_fingerprint { get { return ResourceManager.GetString("label_enable_fingerprint", resourceCulture); } }
        public static string label_error_attachment { get { return ResourceManager.GetString("label_error_attachment", resourceCulture); } }
        public static string label_error_impersonate_nouser { get { return ResourceManager.GetString("label_error_impersonate_nouser", resourceCulture); } }
        public static string label_error_invoicelines_creditnote { get { return ResourceManager.GetString("label_error_invoicelines_creditnote", resourceCulture); } }
        public static string label_error_invoicelines_invoice { get { return ResourceManager.GetString("label_error_invoicelines_invoice", resourceCulture); } }
        public static string label_error_secondary { get { return ResourceManager.GetString("label_error_secondary", resourceCulture); } }
        public static string label_error_share_shipment { get { return ResourceManager.GetString("label_error_share_shipment", resourceCulture); } }
        public static string label_estimated_arrivaldate { get { return ResourceManager.GetString("label_estimated_arrivaldate", resourceCulture); } }
        public static string label_estimated_departuredate { get { return ResourceManager.GetString("label_estimated_departuredate", resourceCulture); } }
        public static string label_inventory_sort_instock { get { return ResourceManager.GetString("label_inventory_sort_instock", resourceCulture); } }
        public static string label_inventory_sort_orderedin { get { return ResourceManager.GetString("label_inventory_sort_orderedin", resourceCulture); } }
        public static string label_inventory_sort_orderedout { get { return ResourceManager.GetString("label_inventory_sort_orderedout", resourceCulture); } }
        public static string label_inventory_sort_quantityavailable { get { return ResourceManager.GetString("label_inventory_sort_quantityavailable", resourceCulture); } }
        public static string label_invoice_duedate { get { return ResourceManager.GetString("label_invoice_duedate", resourceCulture); } }
        public static string label_invoice_lines_creditnote { get { return ResourceManager.GetString("label_invoice_lines_creditnote", resourceCulture); } }
        public static string label_invoice_lines_invoice { get { return ResourceManager.GetString("label_invoice_lines_invoice", resourceCulture); } }
        public static string label_invoice_sort_currency { get { return ResourceManager.GetString("label_invoice_sort_currency", resourceCulture); } }
        public static string label_invoice_sort_duedate { get { return ResourceManager.GetString("label_invoice_sort_duedate", resourceCulture); } }
        public static string label_invoice_sort_invoicedate { get { return ResourceManager.GetString("label_invoice_sort_invoicedate", resourceCulture); } }
        public static string label_invoice_sort_invoicenumber { get { return ResourceManager.GetString("label_invoice_sort_invoicenumber", resourceCulture); } }
        public static string label_invoice_sort_openamount { get { return ResourceManager.GetString("label_invoice_sort_openamount", resourceCulture); } }
        public static string label_invoice_sort_status { get { return ResourceManager.GetString("label_invoice_sort_status", resourceCulture); } }
        public static string label_invoice_sort_totalamount { get { return ResourceManager.GetString("label_invoice_sort_totalamount", resourceCulture); } }
        public static string label_no_activities_last_24hours { get { return ResourceManager.GetString("label_no_activities_last_24hours", resourceCulture); } }
        public static string label_no_invoicedetails_creditnote { get { return ResourceManager.GetString("label_no_invoicedetails_creditnote", resourceCulture); } }
        public static string label_no_invoicedetails_creditnote_secondary { get { return ResourceManager.GetString("label_no_invoicedetails_creditnote_secondary", resourceCulture); } }
        public static string label_no_invoicedetails_invoice { get { return ResourceManager.GetString("label_no_invoicedetails_invoice", resourceCulture); } }
        public static string label_no_invoicedetails_invoice_secondary { get { return ResourceManager.GetString("label_no_invoicedetails_invoice_secondary", resourceCulture); } }
        public static string label_no_notifications_last_24hours { get { return ResourceManager.GetString("label_no_notifications_last_24hours", resourceCulture); } }
        public static string label_off { get { return ResourceManager.GetString("label_off", resourceCulture); } }
        public static string label_on { get { return ResourceManager.GetString("label_on", resourceCulture); } }
        public static string label_open { get { return ResourceManager.GetString("label_open", resourceCulture); } }
        public static string label_settings { get { return ResourceManager.GetString("label_settings", resourceCulture); } }
        public static string label_shipment_moreinfo { get { return ResourceManager.GetString("label_shipment_moreinfo", resourceCulture); } }
        public static string label_shipment_notinvolved { get { return ResourceManager.GetString("label_shipment_notinvolved", resourceCulture); } }
        public static string label_shipment_sort_arrivaldate { get { return ResourceManager.GetString("label_shipment_sort_arrivaldate", resourceCulture); } }
        public static string label_shipment_sort_containernumber { get { return ResourceManager.GetString("label_shipment_sort_containernumber", resourceCulture); } }
        public static string label_shipment_sort_departuredate { get { return ResourceManager.GetString("label_shipment_sort_departuredate", resourceCulture); } }
        public static string label_shipment_sort_flagged { get { return ResourceManager.GetString("label_shipment_sort_flagged", resourceCulture); } }
        public static string label_shipment_sort_shipmentreference { get { return ResourceManager.GetString("label_shipment_sort_shipmentreference", resourceCulture); } }
        public static string label_stop_impersonation { get { return ResourceManager.GetString("label_stop_impersonation", resourceCulture); } }
        public static string label_welcome_description_invoices { get { return ResourceManager.GetString("label_welcome_description_invoices", resourceCulture); } }
        public static string label_welcome_description_notifications { get { return ResourceManager.GetString("label_welcome_description_notifications", resourceCulture); } }
        public static string label_welcome_description_shipments { get { return ResourceManager.GetString("label_welcome_description_shipments", resourceCulture); } }
        public static string label_welcome_title_invoices { get { return ResourceManager.GetString("label_welcome_title_invoices", resourceCulture); } }
        public static string label_welcome_title_notifications { get { return ResourceManager.GetString("label_welcome_title_notifications", resourceCulture); } }
        public static string label_welcome_title_shipment { get { return ResourceManager.GetString("label_welcome_title_shipment", resourceCulture); } }
        public static string permissions_photo { get { return ResourceManager.GetString("permissions_photo", resourceCulture); } }
        public static string permissions_storage { get { return ResourceManager.GetString("permissions_storage", resourceCulture); } }
        public static string placeholder_search_party { get { return ResourceManager.GetString("placeholder_search_party", resourceCulture); } }
        public static string placeholder_search_party_warehouse { get { return ResourceManager.GetString("placeholder_search_party_warehouse", resourceCulture); } }
        public static string progress_savephonenumber { get { return ResourceManager.GetString("progress_savephonenumber", resourceCulture); } }
        public static string question_logoff_message { get { return ResourceManager.GetString("question_logoff_message", resourceCulture); } }
        public static string question_logoff_title { get { return ResourceManager.GetString("question_logoff_title", resourceCulture); } }
        public static string reference_prefix_invoice { get { return ResourceManager.GetString("reference_prefix_invoice", resourceCulture); } }
        public static string reference_prefix_shipment { get { return ResourceManager.GetString("reference_prefix_shipment", resourceCulture); } }
        public static string shipment_partyrole_agent { get { return ResourceManager.GetString("shipment_partyrole_agent", resourceCulture); } }
        public static string shipment_partyrole_carrier { get { return ResourceManager.GetString("shipment_partyrole_carrier", resourceCulture); } }
        public static string shipment_partyrole_notifyparty { get { return ResourceManager.GetString("shipment_partyrole_notifyparty", resourceCulture); } }
        public static string shipment_partyrole_otherparty { get { return ResourceManager.GetString("shipment_partyrole_otherparty", resourceCulture); } }
        public static string shipment_partyrole_servicecustomer { get { return ResourceManager.GetString("shipment_partyrole_servicecustomer", resourceCulture); } }
        public static string shipment_partyrole_serviceprovider { get { return ResourceManager.GetString("shipment_partyrole_serviceprovider", resourceCulture); } }
        public static string shipment_partyrole_shipfrom { get { return ResourceManager.GetString("shipment_partyrole_shipfrom", resourceCulture); } }
        public static string shipment_partyrole_shipto { get { return ResourceManager.GetString("shipment_partyrole_shipto", resourceCulture); } }
        public static string shipment_partyrole_soldby { get { return ResourceManager.GetString("shipment_partyrole_soldby", resourceCulture); } }
        public static string shipment_partyrole_soldto { get { return ResourceManager.GetString("shipment_partyrole_soldto", resourceCulture); } }
        public static string shipment_status_delivered { get { return ResourceManager.GetString("shipment_status_delivered", resourceCulture); } }
        public static string shipment_status_notshipped { get { return ResourceManager.GetString("shipment_status_notshipped", resourceCulture); } }
        public static string shipment_status_shipped { get { return ResourceManager.GetString("shipment_status_shipped", resourceCulture); } }
        public static string shipmentlocationtype_address { get { return ResourceManager.GetString("shipmentlocationtype_address", resourceCulture); } }
        public static string title_dialing_code { get { return ResourceManager.GetString("title_dialing_code", resourceCulture); } }
        public static string title_filter_inventory { get { return ResourceManager.GetString("title_filter_inventory", resourceCulture); } }
        public static string title_filter_invoices { get { return ResourceManager.GetString("title_filter_invoices", resourceCulture); } }
        public static string title_filter_shipments { get { return ResourceManager.GetString("title_filter_shipments", resourceCulture); } }
        public static string title_fingerprint { get { return ResourceManager.GetString("title_fingerprint", resourceCulture); } }
        public static string title_invoice_details_creditnote { get { return ResourceManager.GetString("title_invoice_details_creditnote", resourceCulture); } }
        public static string title_invoice_details_invoice { get { return ResourceManager.GetString("title_invoice_details_invoice", resourceCulture); } }
        public static string title_security { get { return ResourceManager.GetString("title_security", resourceCulture); } }
        public static string title_settings { get { return ResourceManager.GetString("title_settings", resourceCulture); } }
        public static string title_share { get { return ResourceManager.GetString("title_share", resourceCulture); } }
        public static string title_shipmentdetail_party { get { return ResourceManager.GetString("title_shipmentdetail_party", resourceCulture); } }
        public static string title_sign_up_country { get { return ResourceManager.GetString("title_sign_up_country", resourceCulture); } }
        public static string title_sort_inventories { get { return ResourceManager.GetString("title_sort_inventories", resourceCulture); } }
        public static string title_sort_invoices { get { return ResourceManager.GetString("title_sort_invoices", resourceCulture); } }
        public static string title_sort_shipments { get { return ResourceManager.GetString("title_sort_shipments", resourceCulture); } }
        public static string toast_alert_no_internet { get { return ResourceManager.GetString("toast_alert_no_internet", resourceCulture); } }
        public static string toast_alert_timeout { get { return ResourceManager.GetString("toast_alert_timeout", resourceCulture); } }
        public static string toast_badcredentials { get { return ResourceManager.GetString("toast_badcredentials", resourceCulture); } }
        public static string toast_change_password_cancel { get { return ResourceManager.GetString("toast_change_password_cancel", resourceCulture); } }
        public static string toast_error_change_password { get { return ResourceManager.GetString("toast_error_change_password", resourceCulture); } }
        public static string toast_error_changelanguage { get { return ResourceManager.GetString("toast_error_changelanguage", resourceCulture); } }
        public static string toast_error_changeregion { get { return ResourceManager.GetString("toast_error_changeregion", resourceCulture); } }
        public static string toast_error_company { get { return ResourceManager.GetString("toast_error_company", resourceCulture); } }
        public static string toast_error_country { get { return ResourceManager.GetString("toast_error_country", resourceCulture); } }
        public static string toast_error_credentials { get { return ResourceManager.GetString("toast_error_credentials", resourceCulture); } }
        public static string toast_error_current_password { get { return ResourceManager.GetString("toast_error_current_password", resourceCulture); } }
        public static string toast_error_current_password_match { get { return ResourceManager.GetString("toast_error_current_password_match", resourceCulture); } }
        public static string toast_error_email { get { return ResourceManager.GetString("toast_error_email", resourceCulture); } }
        public static string toast_error_email_valid { get { return ResourceManager.GetString("toast_error_email_valid", resourceCulture); } }
        public static string toast_error_forgot_password { get { return ResourceManager.GetString("toast_error_forgot_password", resourceCulture); } }
        public static string toast_error_fullname { get { return ResourceManager.GetString("toast_error_fullname", resourceCulture); } }
        public static string toast_error_new_password { get { return ResourceManager.GetString("toast_error_new_password", resourceCulture); } }
        public static string toast_error_password { get { return ResourceManager.GetString("toast_error_password", resourceCulture); } }
        public static string toast_error_password_length { get { return ResourceManager.GetString("toast_error_password_length", resourceCulture); } }
        public static string toast_error_phonenumber { get { return ResourceManager.GetString("toast_error_phonenumber", resourceCulture); } }
        public static string toast_error_phonenumber_valid { get { return ResourceManager.GetString("toast_error_phonenumber_valid", resourceCulture); } }
        public static string toast_error_prefix_phonnumber { get { return ResourceManager.GetString("toast_error_prefix_phonnumber", resourceCulture); } }
        public static string toast_error_shipment_togglefavourite { get { return ResourceManager.GetString("toast_error_shipment_togglefavourite", resourceCulture); } }
        public static string toast_error_signup { get { return ResourceManager.GetString("toast_error_signup", resourceCulture); } }
        public static string toast_error_username { get { return ResourceManager.GetString("toast_error_username", resourceCulture); } }
        public static string toast_forgot_password_cancelled { get { return ResourceManager.GetString("toast_forgot_password_cancelled", resourceCulture); } }
        public static string toast_information_notification_delete { get { return ResourceManager.GetString("toast_information_notification_delete", resourceCulture); } }
        public static string toast_login_cancel { get { return ResourceManager.GetString("toast_login_cancel", resourceCulture); } }
        public static string toast_notifications_unsubscribed { get { return ResourceManager.GetString("toast_notifications_unsubscribed", resourceCulture); } }
        public static string toast_signup_cancel { get { return ResourceManager.GetString("toast_signup_cancel", resourceCulture); } }
        public static string toast_success_change_password { get { return ResourceManager.GetString("toast_success_change_password", resourceCulture); } }
        public static string toast_success_change_password_title { get { return ResourceManager.GetString("toast_success_change_password_title", resourceCulture); } }
        public static string toast_success_forgot_password { get { return ResourceManager.GetString("toast_success_forgot_password", resourceCulture); } }
        public static string toast_success_request_account { get { return ResourceManager.GetString("toast_success_request_account", resourceCulture); } }
        public static string toast_success_request_account_title { get { return ResourceManager.GetString("toast_success_request_account_title", resourceCulture); } }
        public static string toast_unexpected_error { get { return ResourceManager.GetString("toast_unexpected_error", resourceCulture); } }
        public static string value_countryfilter_more { get { return ResourceManager.GetString("value_countryfilter_more", resourceCulture); } }
        public static string value_countryfilter_multiple { get { return ResourceManager.GetString("value_countryfilter_multiple", resourceCulture); } }
        public static string value_countryfilter_none { get { return ResourceManager.GetString("value_countryfilter_none", resourceCulture); } }
        public static string value_datefilter_interval { get { return ResourceManager.GetString("value_datefilter_interval", resourceCulture); } }
        public static string value_datefilter_none { get { return ResourceManager.GetString("value_datefilter_none", resourceCulture); } }
        public static string value_partyfilter_more { get { return ResourceManager.GetString("value_partyfilter_more", resourceCulture); } }
        public static string value_partyfilter_multiple { get { return ResourceManager.GetString("value_partyfilter_multiple", resourceCulture); } }
        public static string value_partyfilter_none { get { return ResourceManager.GetString("value_partyfilter_none", resourceCulture); } }
        public static string value_shipmentdetail_timeline_unknown { get { return ResourceManager.GetString("value_shipmentdetail_timeline_unknown", resourceCulture); } }
        public static string value_shipmentlist_unknown { get { return ResourceManager.GetString("value_shipmentlist_unknown", resourceCulture); } }
    }
}
