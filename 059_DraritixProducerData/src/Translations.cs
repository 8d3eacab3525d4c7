/*
 * Exposes read-only string properties on the partial class Translations, each returning one
 * translated caption. Every getter does the same two steps: it passes a fixed integer to
 * EmbeddedStringReader.ReadString to get a key string, then hands that key to GetTranslation and
 * returns the result unchanged. No getter keeps a field, so nothing is stored between reads and
 * every read repeats both calls. The integers rise strictly in declaration order, from 115601 to
 * 125875, so no two properties pass ReadString the same integer. The properties share no state and
 * can be read in any order.
 */
using Accessors;
using Draritix.Data;

namespace Draritix.Producer.Data
{
	public partial class Translations : TranslationsBase
	{
		/// <summary>
		/// The property name is only the member that callers bind to. The lookup key is whatever
		/// ReadString returns for 115601, so renaming this property breaks callers but does not
		/// change which translation is found.
		/// </summary>
		public string fenladex_eol_budget
		{
			// The ReadString call is the argument of GetTranslation, so it is evaluated first.
			// GetTranslation is handed only the string read from 115601, not the integer itself.
			get { return GetTranslation(EmbeddedStringReader.ReadString(115601)); }
		}

		/// <summary>
		/// This reads 115646, the next integer after 115601. Its name differs from
		/// fenladex_eol_budget only by its ending, but its getter does not call that property or
		/// reuse its integer.
		/// </summary>
		public string fenladex_eol_budgetcenario
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(115646)); }
		}

		/// <summary>
		/// Singular and plural forms such as fenladex_eol_budget and fenladex_eol_budgets are
		/// separate properties with separate integers. Editing one getter leaves the other caption
		/// as it is.
		/// </summary>
		public string fenladex_eol_budgets
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(115705)); }
		}

		/// <summary>
		/// Properties named with a group prefix and a field suffix, like this one, follow the same
		/// pattern. Nothing in the code links them to the property named by the prefix alone.
		/// </summary>
		public string fenladex_eol_budgets_budget_lines
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(115752)); }
		}

		public string fenladex_eol_budgetscenarios
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(115825)); }
		}

		public string fenladex_eol_budgetscenarios_code
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(115888)); }
		}

		public string fenladex_eol_budgetscenarios_description
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(115961)); }
		}

		/// <summary>
		/// The two financial-year captions of the budgetscenarios group read 116048 and 116151.
		/// Changing the integer in one getter does not affect the other.
		/// </summary>
		public string fenladex_eol_budgetscenarios_from_financial_year
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(116048)); }
		}

		public string fenladex_eol_budgetscenarios_to_financial_year
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(116151)); }
		}

		/// <summary>
		/// This is declared after the budgetscenarios properties and reads 116250, higher than the
		/// property above it, so the ascending order of integers holds across group boundaries.
		/// </summary>
		public string fenladex_eol_budgets_financial_year
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(116250)); }
		}

		public string fenladex_eol_budgets_scenario
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(116327)); }
		}

		/// <summary>
		/// The businesstypes group repeats the singular, plural, code and description layout of
		/// budgetscenarios. Adding a field caption here means adding another property with its own
		/// integer that ReadString can read.
		/// </summary>
		public string fenladex_eol_businesstype
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(116392)); }
		}

		public string fenladex_eol_businesstypes
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(116449)); }
		}

		public string fenladex_eol_businesstypes_code
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(116508)); }
		}

		public string fenladex_eol_businesstypes_description
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(116577)); }
		}

		/// <summary>
		/// The plural fenladex_eol_companies is declared before the singular, and its integer
		/// 116660 is still lower than the singular's 116711. The integers follow declaration order,
		/// not a singular-first rule.
		/// </summary>
		public string fenladex_eol_companies
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(116660)); }
		}

		public string fenladex_eol_company
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(116711)); }
		}

		public string fenladex_eol_company_access_right
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(116758)); }
		}

		public string fenladex_eol_company_access_rights
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(116831)); }
		}

		/// <summary>
		/// The four companysize properties read 116906, 116961, 117018 and 117085 in declaration
		/// order. Each returns only what GetTranslation gives for its own key.
		/// </summary>
		public string fenladex_eol_companysize
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(116906)); }
		}

		public string fenladex_eol_companysizes
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(116961)); }
		}

		public string fenladex_eol_companysizes_code
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(117018)); }
		}

		public string fenladex_eol_companysizes_description
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(117085)); }
		}

		/// <summary>
		/// This property and fenladex_eol_costcenter read different embedded strings, so they look up
		/// two separate keys. Merging them would drop one key and could change the caption shown
		/// wherever the removed property was used.
		/// </summary>
		public string fenladex_eol_cost_center
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(117166)); }
		}

		public string fenladex_eol_costcenter
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(117221)); }
		}

		/// <summary>
		/// This property is distinct from fenladex_eol_costcenters for the same reason: each reads its
		/// own embedded string.
		/// </summary>
		public string fenladex_eol_cost_centers
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(117274)); }
		}

		public string fenladex_eol_costcenters
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(117331)); }
		}

		/// <summary>
		/// The underscored cost_centers code and description properties pair with the costcenters
		/// ones below them in the same way: 117386 against 117453, and 117518 against 117599. Each
		/// integer is used by exactly one getter.
		/// </summary>
		public string fenladex_eol_cost_centers_code
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(117386)); }
		}

		public string fenladex_eol_costcenters_code
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(117453)); }
		}

		public string fenladex_eol_cost_centers_description
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(117518)); }
		}

		public string fenladex_eol_costcenters_description
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(117599)); }
		}

		/// <summary>
		/// Besides the singular and plural captions, the costtransactions group has twelve field
		/// properties, from account to status. They read integers from 117806 to 118683.
		/// </summary>
		public string fenladex_eol_costtransaction
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(117678)); }
		}

		public string fenladex_eol_costtransactions
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(117741)); }
		}

		public string fenladex_eol_costtransactions_account
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(117806)); }
		}

		public string fenladex_eol_costtransactions_attachment
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(117887)); }
		}

		public string fenladex_eol_costtransactions_date
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(117974)); }
		}

		public string fenladex_eol_costtransactions_employee
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(118049)); }
		}

		public string fenladex_eol_costtransactions_expense
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(118132)); }
		}

		public string fenladex_eol_costtransactions_item
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(118213)); }
		}

		public string fenladex_eol_costtransactions_note
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(118288)); }
		}

		public string fenladex_eol_costtransactions_number
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(118363)); }
		}

		public string fenladex_eol_costtransactions_price
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(118442)); }
		}

		public string fenladex_eol_costtransactions_project
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(118519)); }
		}

		public string fenladex_eol_costtransactions_quantity
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(118600)); }
		}

		public string fenladex_eol_costtransactions_status
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(118683)); }
		}

		/// <summary>
		/// cost_unit and costunit read 118762 and 118813, just as the cost_center pair reads two
		/// different integers. The same holds for each underscored and joined pair down to
		/// description.
		/// </summary>
		public string fenladex_eol_cost_unit
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(118762)); }
		}

		public string fenladex_eol_costunit
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(118813)); }
		}

		/// <summary>
		/// The trailing underscore is part of the member name, so callers must spell it exactly.
		/// The key this property looks up comes from 118862, not from the name.
		/// </summary>
		public string fenladex_eol_cost_units_
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(118862)); }
		}

		public string fenladex_eol_costunits
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(118917)); }
		}

		public string fenladex_eol_cost_units_code
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(118968)); }
		}

		public string fenladex_eol_costunits_code
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(119031)); }
		}

		public string fenladex_eol_cost_units_description
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(119092)); }
		}

		public string fenladex_eol_costunits_description
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(119169)); }
		}

		/// <summary>
		/// The four creditmanagement properties read 119244, 119323, 119406 and 119487 in
		/// declaration order. The two scenario captions and the two status captions each form a
		/// singular and plural pair.
		/// </summary>
		public string fenladex_eol_creditmanagementcenario
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(119244)); }
		}

		public string fenladex_eol_creditmanagementscenarios
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(119323)); }
		}

		public string fenladex_eol_creditmanagementstatuses
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(119406)); }
		}

		public string fenladex_eol_creditmanagementtatus
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(119487)); }
		}

		public string fenladex_eol_ddmandate
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(119562)); }
		}

		public string fenladex_eol_ddmandates
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(119613)); }
		}

		/// <summary>
		/// Here the plural fenladex_eol_deliveries and its fields come first, and the singular
		/// fenladex_eol_delivery follows them at 120432. A property's place in its group does not
		/// tell which integer it reads; only its own getter does.
		/// </summary>
		public string fenladex_eol_deliveries
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(119666)); }
		}

		public string fenladex_eol_deliveries_account
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(119719)); }
		}

		public string fenladex_eol_deliveries_contact
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(119788)); }
		}

		/// <summary>
		/// The delivery address, delivery line and delivery number captions read 119857, 119944 and
		/// 120025. Each is looked up on its own and is not built from fenladex_eol_delivery.
		/// </summary>
		public string fenladex_eol_deliveries_delivery_address
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(119857)); }
		}

		public string fenladex_eol_deliveries_delivery_line
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(119944)); }
		}

		public string fenladex_eol_deliveries_delivery_number
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(120025)); }
		}

		public string fenladex_eol_deliveries_description
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(120110)); }
		}

		public string fenladex_eol_deliveries_entry_date
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(120187)); }
		}

		public string fenladex_eol_deliveries_shipping_method
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(120262)); }
		}

		public string fenladex_eol_deliveries_tracking_number
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(120347)); }
		}

		public string fenladex_eol_delivery
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(120432)); }
		}

		/// <summary>
		/// fenladex_eol_departments_costcenter reads 120654. It does not call
		/// fenladex_eol_costcenter or share its integer, so the two captions are looked up
		/// separately.
		/// </summary>
		public string fenladex_eol_department
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(120481)); }
		}

		public string fenladex_eol_departments
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(120534)); }
		}

		public string fenladex_eol_departments_code
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(120589)); }
		}

		public string fenladex_eol_departments_costcenter
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(120654)); }
		}

		public string fenladex_eol_departments_description
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(120731)); }
		}

		/// <summary>
		/// depreciation_method and depreciation_methods use an underscored name, while their field
		/// captions use depreciationmethods_. The code ties none of them together; each getter
		/// reads its own integer, from 120810 to 121217.
		/// </summary>
		public string fenladex_eol_depreciation_method
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(120810)); }
		}

		public string fenladex_eol_depreciation_methods
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(120881)); }
		}

		public string fenladex_eol_depreciationmethods_code
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(120954)); }
		}

		public string fenladex_eol_depreciationmethods_country
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(121035)); }
		}

		public string fenladex_eol_depreciationmethods_description
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(121122)); }
		}

		public string fenladex_eol_depreciationmethods_type
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(121217)); }
		}

		/// <summary>
		/// The documents group has the most field properties in the class: twenty-three, from
		/// account to subject. Each getter reads a distinct integer between 121398 and 122896.
		/// </summary>
		public string fenladex_eol_document
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(121298)); }
		}

		public string fenladex_eol_documents
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(121347)); }
		}

		public string fenladex_eol_documents_account
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(121398)); }
		}

		public string fenladex_eol_documents_amount
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(121465)); }
		}

		public string fenladex_eol_documents_asset
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(121530)); }
		}

		public string fenladex_eol_documents_assortment
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(121593)); }
		}

		public string fenladex_eol_documents_attachments
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(121666)); }
		}

		public string fenladex_eol_documents_body
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(121741)); }
		}

		public string fenladex_eol_documents_date
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(121802)); }
		}

		/// <summary>
		/// documents_date, documents_date_end and documents_date_start read 121802, 121863 and
		/// 121932. They are three separate lookups, and none falls back to another.
		/// </summary>
		public string fenladex_eol_documents_date_end
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(121863)); }
		}

		public string fenladex_eol_documents_date_start
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(121932)); }
		}

		public string fenladex_eol_documents_ddview
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(122005)); }
		}

		public string fenladex_eol_documents_description
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(122070)); }
		}

		public string fenladex_eol_documents_document_category
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(122145)); }
		}

		public string fenladex_eol_documents_document_type
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(122232)); }
		}

		public string fenladex_eol_documents_id
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(122311)); }
		}

		public string fenladex_eol_documents_images
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(122368)); }
		}

		public string fenladex_eol_documents_item
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(122433)); }
		}

		public string fenladex_eol_documents_language
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(122494)); }
		}

		public string fenladex_eol_documents_number
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(122563)); }
		}

		public string fenladex_eol_documents_publish
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(122628)); }
		}

		public string fenladex_eol_documents_references
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(122695)); }
		}

		public string fenladex_eol_documents_share
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(122768)); }
		}

		public string fenladex_eol_documents_status
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(122831)); }
		}

		public string fenladex_eol_documents_subject
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(122896)); }
		}

		/// <summary>
		/// The employees group mixes the business email, fax, mobile and phone captions with dates
		/// and codes. Each of its sixteen field properties reads its own integer, from 123063 to
		/// 124232.
		/// </summary>
		public string fenladex_eol_employee
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(122963)); }
		}

		public string fenladex_eol_employees
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(123012)); }
		}

		public string fenladex_eol_employees_bank_accounts
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(123063)); }
		}

		public string fenladex_eol_employees_business_email
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(123142)); }
		}

		public string fenladex_eol_employees_business_fax
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(123223)); }
		}

		public string fenladex_eol_employees_business_mobile
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(123300)); }
		}

		public string fenladex_eol_employees_business_phone
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(123383)); }
		}

		/// <summary>
		/// This property reads 123464 and fenladex_eol_employees_business_phone reads 123383. The
		/// extension caption is a separate lookup and is not derived from the phone caption.
		/// </summary>
		public string fenladex_eol_employees_business_phone_ext
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(123464)); }
		}

		public string fenladex_eol_employees_casonumber
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(123553)); }
		}

		public string fenladex_eol_employees_code
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(123626)); }
		}

		public string fenladex_eol_employees_commission_percentage
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(123687)); }
		}

		public string fenladex_eol_employees_employee_hid
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(123782)); }
		}

		public string fenladex_eol_employees_end_date
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(123859)); }
		}

		public string fenladex_eol_employees_gender
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(123928)); }
		}

		public string fenladex_eol_employees_location_description
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(123993)); }
		}

		public string fenladex_eol_employees_manager
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(124086)); }
		}

		public string fenladex_eol_employees_partner_phone
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(124153)); }
		}

		public string fenladex_eol_employees_start_date
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(124232)); }
		}

		/// <summary>
		/// employment, employment_contract and employment_contracts come before the plural
		/// employments at 124502. That plural reads a higher integer than both contract captions,
		/// again following declaration order.
		/// </summary>
		public string fenladex_eol_employment
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(124305)); }
		}

		public string fenladex_eol_employment_contract
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(124358)); }
		}

		public string fenladex_eol_employment_contracts
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(124429)); }
		}

		public string fenladex_eol_employments
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(124502)); }
		}

		public string fenladex_eol_employments_employee
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(124557)); }
		}

		/// <summary>
		/// The member name ends in employment_clas and callers must use it exactly as spelled. Its
		/// key still comes only from 124630.
		/// </summary>
		public string fenladex_eol_employments_employment_clas
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(124630)); }
		}

		public string fenladex_eol_employments_employment_contracts
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(124717)); }
		}

		public string fenladex_eol_employments_employment_number
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(124814)); }
		}

		public string fenladex_eol_employments_employment_organizations
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(124905)); }
		}

		public string fenladex_eol_employments_end_date
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(125010)); }
		}

		/// <summary>
		/// This property at 125083 and fenladex_eol_employees_employee_hid at 123782 belong to
		/// different groups. Each reads its own integer.
		/// </summary>
		public string fenladex_eol_employments_hid
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(125083)); }
		}

		public string fenladex_eol_employments_reason_end
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(125146)); }
		}

		public string fenladex_eol_employments_start_date
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(125223)); }
		}

		/// <summary>
		/// This caption has its own key, separate from fenladex_eol_employments_start_date, so the two
		/// labels can be translated independently.
		/// </summary>
		public string fenladex_eol_employments_start_date_organization
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(125300)); }
		}

		/// <summary>
		/// The entrytemplate group ends the class with a singular caption, a singular and plural
		/// link caption, and four link field captions, read in rising order up to 125875.
		/// </summary>
		public string fenladex_eol_entrytemplate
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(125403)); }
		}

		public string fenladex_eol_entrytemplatelink
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(125462)); }
		}

		public string fenladex_eol_entrytemplatelinks
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(125529)); }
		}

		public string fenladex_eol_entrytemplatelinks_account
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(125598)); }
		}

		public string fenladex_eol_entrytemplatelinks_entity_type
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(125683)); }
		}

		public string fenladex_eol_entrytemplatelinks_entry_template
		{
			get { return GetTranslation(EmbeddedStringReader.ReadString(125776)); }
		}

		public string fenladex_eol_entrytemplatelinks_main
		{
			// This last getter reads 125875, the highest integer in the class. A property added
			// after it keeps the ascending pattern only if its integer is higher, although nothing
			// in these getters depends on that order.
			get { return GetTranslation(EmbeddedStringReader.ReadString(125875)); }
		}
	}
}
