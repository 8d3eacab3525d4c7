namespace Draritix.Cloud.Shared;

/// <summary>
///     Default translations of Draritix.Cloud.Shared.
/// </summary>
public partial class DefaultCloudTranslations : Data.DefaultTranslations
{
	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_dashboard_monitoring_history_description(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		// The key literal repeats the method name by hand rather than through nameof. Renaming
		// this method therefore leaves the lookup key unchanged, while editing the literal makes
		// the lookup ask for a key the translation store may not hold.
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_dashboard_monitoring_history_description");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_dashboard_monitoring_live_description(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		// Both session arguments are forwarded unchanged, and the culture comes from owner as its
		// parameter note states. The same key can therefore give a different text in a session
		// with another culture.
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_dashboard_monitoring_live_description");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_dashboard_monitoring_nodes_description(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		// Nothing is cached here; each call runs the lookup again. A caller that shows this text
		// many times can keep the returned string for as long as the session's culture stays the
		// same.
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_dashboard_monitoring_nodes_description");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_dashboard_monitoring_sessions_description(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		// The method keeps no state of its own and only returns what the shared lookup gives for
		// this key. Any change in wording belongs in the translation data, not in this method.
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_dashboard_monitoring_sessions_description");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_dashboard_monthly_aggregated_session_galvodor_description(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		// This key and "session_galvodor_description" differ only by the "monthly_aggregated" segment,
		// and each gets its own text.
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_dashboard_monthly_aggregated_session_galvodor_description");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_dashboard_organisations_description(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_dashboard_organisations_description");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_dashboard_outbound_messages_description(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_dashboard_outbound_messages_description");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_dashboard_partitions_description(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_dashboard_partitions_description");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_dashboard_pre_authenticate_description(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_dashboard_pre_authenticate_description");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_dashboard_product_components_description(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_dashboard_product_components_description");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_dashboard_products_description(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_dashboard_products_description");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_dashboard_routes_description(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_dashboard_routes_description");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_dashboard_session_galvodor_description(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		// This is the non-aggregated counterpart of "monthly_aggregated_session_galvodor_description"
		// and is a separate lookup.
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_dashboard_session_galvodor_description");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_dashboard_sql_editor_description(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_dashboard_sql_editor_description");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_dashboard_system_messages_description(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_dashboard_system_messages_description");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_dashboard_timeline_description(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_dashboard_timeline_description");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_dashboard_training_and_guides(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		// Unlike its neighbours, this key has no "_description" suffix. It must stay exactly as
		// written, or the lookup will ask for a key the store was never given.
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_dashboard_training_and_guides");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_dashboard_transactions_description(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_dashboard_transactions_description");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_dashboard_unmapped_iuids_description(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_dashboard_unmapped_iuids_description");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_dashboard_users_description(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_dashboard_users_description");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_cache_connection_string(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		// This connection-string key belongs to the cache and is separate from
		// "data_container_connection_string". The two texts can differ per culture.
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_data_cache_connection_string");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_cache_connection_string_tip(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		// This tip pairs with the cache connection-string label. It is a different key from the
		// container's connection-string tip.
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_data_cache_connection_string_tip");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_center_lc(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		// The "_lc" suffix is part of the key and must be kept exactly as written.
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_data_center_lc");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_connectors_for_brd_par1(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		// Each "_par1" key differs only in the short segment after "for_". A new connector needs
		// its own key in the same pattern, plus a matching entry in the translation data.
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_data_connectors_for_brd_par1");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_connectors_for_bs_par1(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_data_connectors_for_bs_par1");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_connectors_for_claude_par1(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		// This key follows the same "for_<segment>_par1" pattern as the other connector
		// paragraphs. The segment must match the stored key character for character.
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_data_connectors_for_claude_par1");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_connectors_for_dh_par1(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_data_connectors_for_dh_par1");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_connectors_for_dl_par1(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_data_connectors_for_dl_par1");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_connectors_for_dr_par1(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_data_connectors_for_dr_par1");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_connectors_for_drive_par1(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_data_connectors_for_drive_par1");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_connectors_for_pa_par1(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_data_connectors_for_pa_par1");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_connectors_for_par2(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		// This key carries no connector segment, unlike the "_par1" keys around it. The one
		// second-paragraph text is therefore the same for every connector, while each first
		// paragraph has its own key.
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_data_connectors_for_par2");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_connectors_for_ps_par1(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_data_connectors_for_ps_par1");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_connectors_for_qlik_par1(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_data_connectors_for_qlik_par1");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_connectors_for_qtl_par1(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_data_connectors_for_qtl_par1");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_connectors_for_rt_par1(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_data_connectors_for_rt_par1");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_connectors_for_sum_par1(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_data_connectors_for_sum_par1");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_connectors_for_tab_par1(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_data_connectors_for_tab_par1");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_connectors_for_vs_par1(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_data_connectors_for_vs_par1");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_container(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		// This is the singular label key. The many "data_container_" keys that follow share its
		// prefix but are each looked up on their own.
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_data_container");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_container_alias(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		// The alias label and its tip are separate keys. Renaming one requires renaming the other
		// to keep them paired.
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_data_container_alias");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_container_alias_tip(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_data_container_alias_tip");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_container_allow_connection_pooling(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		// This label has a matching "_tip" key immediately after it, and the pair is tied together
		// only by the naming.
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_data_container_allow_connection_pooling");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_container_allow_connection_pooling_tip(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		// This tip pairs with the connection-pooling label. This method returns text only and
		// changes no pooling behaviour.
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_data_container_allow_connection_pooling_tip");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_container_connection_string(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		// This connection-string label is for the data container. Do not reuse it for the cache,
		// which has its own key.
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_data_container_connection_string");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_container_connection_string_tip(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		// This is the tip paired with the container connection-string label and is distinct from
		// the cache's tip key.
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_data_container_connection_string_tip");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_container_connector(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		// This connector label is distinct from the "data_connectors_for_" paragraph keys above
		// it.
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_data_container_connector");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_container_connector_tip(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_data_container_connector_tip");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_container_description(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		// This description label has its own "_tip" key. The word "description" here is part of
		// the key, not a suffix pattern.
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_data_container_description");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_container_description_tip(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_data_container_description_tip");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_container_execution_order(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		// This returns only the label for the execution-order setting. Any ordering rule lives
		// outside this lookup.
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_data_container_execution_order");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_container_id(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		// The "_id" label key has "_id_pattern" and "_id_tip" siblings, and each one is a separate
		// lookup.
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_data_container_id");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_container_id_pattern(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		// This is looked up like any other text. The returned string is whatever the store holds
		// for this key in the session's culture.
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_data_container_id_pattern");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_container_id_tip(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		// This tip pairs with the "data_container_id" label. Keep the shared prefix if the label
		// key is renamed.
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_data_container_id_tip");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_container_include_non_partitioned_tables(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		// The "non_partitioned" and "partitioned" keys differ by one segment. Exchanging them
		// shows the opposite option's label.
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_data_container_include_non_partitioned_tables");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_container_include_non_partitioned_tables_tip(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		// This tip belongs to the "non_partitioned" label. It is a separate key from the
		// partitioned tip below.
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_data_container_include_non_partitioned_tables_tip");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_container_include_partitioned_tables(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		// This partitioned-tables label is the counterpart of the "non_partitioned" key; the two
		// are looked up independently.
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_data_container_include_partitioned_tables");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_container_include_partitioned_tables_tip(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		// This tip pairs with "include_partitioned_tables". Its key must keep the "_tip" suffix
		// that every tip key in this class uses.
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_data_container_include_partitioned_tables_tip");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_container_name(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		// The name label and its tip form one more pair that is linked only by the shared prefix.
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_data_container_name");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_container_name_tip(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_data_container_name_tip");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_container_no_oauth_token_specified(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		// This "no_..._specified" message has a counterpart without "no_" that states the
		// opposite. The two keys must not be exchanged, since each returns the text for the other
		// case.
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_data_container_no_oauth_token_specified");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_container_no_password_specified(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		// This message key has a matching "password_specified" key that states the opposite. Keep
		// the pair aligned when either one is renamed.
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_data_container_no_password_specified");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_container_no_user_log_on_code_specified(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		// This message key has an opposite partner, "user_log_on_code_specified", and the two must
		// stay consistent if either is renamed.
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_data_container_no_user_log_on_code_specified");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_container_oauth_token(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		// The result is the label for the token field, not a token value. The lookup receives only
		// the key and the session arguments.
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_data_container_oauth_token");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_container_oauth_token_specified(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		// This is the counterpart of "no_oauth_token_specified". Only the leading "no_" segment
		// tells the two keys apart.
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_data_container_oauth_token_specified");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_container_oauth_token_tip(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		// The "_tip" keys are looked up separately from their labels. A label without a stored tip
		// entry does not inherit its tip from the label key.
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_data_container_oauth_token_tip");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_container_par1(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		// This "_par1" key sits under "data_container_" and is unrelated to the connector
		// paragraph keys.
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_data_container_par1");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_container_partition_must_exist(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		// This message key is looked up like the labels are. This method does not check whether
		// any partition exists.
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_data_container_partition_must_exist");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_container_password(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		// This returns the field label only. The method has no access to any stored password,
		// since it sees just the key and the session arguments.
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_data_container_password");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_container_password_specified(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		// This is the opposite of "no_password_specified" and is looked up on its own. The method
		// returns display text only and never the stored password.
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_data_container_password_specified");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_container_password_tip(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		// This tip key pairs with "data_container_password". The pairing holds only through the
		// shared prefix, not through any code link.
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_data_container_password_tip");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_container_totp_secret(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		// This returns the label text for the secret field. No secret value passes through this
		// method, only the fixed key.
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_data_container_totp_secret");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_container_totp_secret_tip(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		// This is the tip paired with "totp_secret". Both keys must be renamed together so that
		// the label and its tip stay matched.
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_data_container_totp_secret_tip");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_container_user_log_on_code(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		// This label pairs with "user_log_on_code_tip" and the two "specified" messages, and all
		// four share this prefix.
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_data_container_user_log_on_code");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_container_user_log_on_code_specified(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		// This is the counterpart of "no_user_log_on_code_specified". The "_specified" suffix is
		// part of the key and cannot be dropped.
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_data_container_user_log_on_code_specified");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_container_user_log_on_code_tip(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_data_container_user_log_on_code_tip");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_containers(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		// The singular and plural keys are distinct entries. Returning this one where the singular
		// is meant shows the other wording.
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_data_containers");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_containers_run_out(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		// The keys "run_out" and "running_out" differ only in tense and are looked up separately.
		// Swapping the two shows the wrong state to the user.
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_data_containers_run_out");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_containers_running_out(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		// This is the companion of "run_out" and is a separate key. Renaming one of the two does
		// not carry over to the other.
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_data_containers_running_out");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_containers_to_repair(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		// This key is the plural "data_containers" form, which is a separate key from the singular
		// "data_container" ones.
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_data_containers_to_repair");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_exchange(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_data_exchange");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_hub(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_data_hub");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_integration(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_data_integration");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_loader(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_data_loader");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_loaders(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		// This plural key is separate from the singular "data_loader" key, so each form needs its
		// own entry.
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_data_loaders");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_loaders_title(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		// The "data_loaders_title" key is separate from "data_loaders". The two may hold different
		// wording.
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_data_loaders_title");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_models(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_data_models");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_out_mb(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_data_out_mb");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_privacy_policy(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_data_privacy_policy");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_product(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_data_product");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_replicator(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_data_replicator");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_sent(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_data_sent");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_sent_compressed(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		// The compressed and uncompressed keys differ by one segment and must not be exchanged.
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_data_sent_compressed");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_sent_uncompressed(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		// This is the counterpart of "data_sent_compressed"; both sit beside the plain "data_sent"
		// key.
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_data_sent_uncompressed");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_data_tool(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_data_tool");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_database(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_database_allow_use_aol(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		// Each "allow_use_" option has a label key and a "_tip" key, and the segment after "use_"
		// tells them apart.
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_allow_use_aol");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_database_allow_use_aol_tip(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		// This tip pairs with the "allow_use_aol" label and is kept under the same prefix.
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_database_allow_use_aol_tip");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_database_allow_use_bol(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		// This is the same label-and-tip pattern as the option before it. Only the segment after
		// "use_" differs.
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_allow_use_bol");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_database_allow_use_bol_tip(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_database_allow_use_bol_tip");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_database_allow_use_crd(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		// This label pairs with "allow_use_crd_tip". Keep the two aligned when either is renamed.
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_database_allow_use_crd");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_database_allow_use_crd_tip(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_database_allow_use_crd_tip");
	}

	/// <param name="owner">Session object reference for culture lookup.</param>
	/// <param name="executionOptions">Session specific execution flags.</param>
	public static string fenladex_cloud_database_allow_use_mcp(Basics.GlobalState owner,
		Basics.ExecutionOptions executionOptions)
	{
		// This key is written lower case with underscores like all the others here, and it must
		// match the stored key exactly.
		return Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions,
			"fenladex_cloud_database_allow_use_mcp");
	}
}
