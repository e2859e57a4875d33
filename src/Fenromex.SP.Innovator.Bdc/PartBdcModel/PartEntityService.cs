/*
 * Loads every item of the Innovator item type "Part" and converts each one into a PartEntity
 * object. GetAllEntities asks IomUtil.GetItems for the items; that call logs in, runs one
 * unfiltered get and logs out again. ParseQueryResults then maps each returned item field by
 * field. Empty numeric and date properties become null, and flags are true only for "1". ReadList
 * returns the whole set. ReadItem runs the same full query and scans the results for one id, so
 * each lookup costs a complete server round trip.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Fenromex.SP.Innovator.Bdc.Utils;

namespace Fenromex.SP.Innovator.Bdc.PartBdcModel
{
    public class PartEntityService
    {
        /// <summary>
        /// This method is called whenever a specific identifier is needed, for example, in a profile page or during a user action.
        /// </summary>
        public static PartEntity ReadItem(string Id)
        {
            // Each call queries the server again and checks the entities in server order. If
            // several entities match, the first one is returned. If nothing matches, including
            // when the result holds no items, the loop ends and the method returns null.
            foreach (PartEntity entity in GetAllEntities())
            {
                // The id value comes from the item's id attribute and defaults to an empty string,
                // so it is never null here. The comparison is ordinal and ignores case, so "ABC"
                // matches "abc". A null Id makes Equals return false for every entity, which leads
                // to a null result.
                if (entity.id.Equals(Id, StringComparison.OrdinalIgnoreCase))
                {
                    return entity;
                }
            }
            return null;
        }

        /// <summary>
        /// This method is called during a full or incremental indexing operation.
        /// </summary>
        public static IEnumerable<PartEntity> ReadList()
        {
            // ToArray copies the freshly queried list into a new array. Each call therefore
            // returns a separate snapshot and does its own server query.
            return GetAllEntities().ToArray();
        }

        public static List<PartEntity> GetAllEntities()
        {
            // The item type is passed as a plain string. GetItems sends a get with no conditions,
            // so the whole returned item set is parsed in one pass.
            return ParseQueryResults(IomUtil.GetItems("Part"));
        }
        
        private static List<PartEntity> ParseQueryResults(Aras.IOM.Item result)
        {
            List<PartEntity> itemList = new List<PartEntity>();
            // Items are read by index in result order. A result with zero items skips the loop and
            // returns an empty list.
            for (int i = 0; i < result.getItemCount(); i++)
            {
                Aras.IOM.Item curItem = result.getItemByIndex(i);
                PartEntity myItem = new PartEntity();
                // Passing string.Empty as the default turns a missing property into an empty
                // string instead of null, so these string fields are not null after parsing.
                myItem.classification = curItem.getProperty("classification", string.Empty);
                // This reads the keyed_name attribute on the property element rather than the
                // property's own value. The same pattern is used for created_by_id, locked_by_id,
                // managed_by_id, modified_by_id and owned_by_id.
                myItem.config_id = curItem.getPropertyAttribute("config_id", "keyed_name", string.Empty);
                // An empty or missing value gives null; anything else goes through decimal.Parse
                // with the invariant culture, so "12.50" becomes 12.50m. Non-numeric text such as
                // "abc" throws FormatException. That exception is not caught, so it aborts the
                // whole list that ReadList or ReadItem is building.
                myItem.cost = (curItem.getProperty("cost", string.Empty) == string.Empty) ? (decimal?)null : decimal.Parse(curItem.getProperty("cost"), CultureInfo.InvariantCulture);
                myItem.cost_basis = curItem.getProperty("cost_basis", string.Empty);
                myItem.created_by_id = curItem.getPropertyAttribute("created_by_id", "keyed_name", string.Empty);
                // Dates are parsed with the invariant culture; text in an unrecognised format
                // throws FormatException, which is not caught. The same rule applies to
                // effective_date, modified_on, release_date and superseded_date.
                myItem.created_on = (curItem.getProperty("created_on", string.Empty) == string.Empty) ? (DateTime?)null : DateTime.Parse(curItem.getProperty("created_on"), CultureInfo.InvariantCulture);
                myItem.css = curItem.getProperty("css", string.Empty);
                myItem.current_state = curItem.getProperty("current_state", string.Empty);
                myItem.description = curItem.getProperty("description", string.Empty);
                myItem.effective_date = (curItem.getProperty("effective_date", string.Empty) == string.Empty) ? (DateTime?)null : DateTime.Parse(curItem.getProperty("effective_date"), CultureInfo.InvariantCulture);
                // int.Parse accepts "3" and gives 3. Text such as "3.0" throws FormatException,
                // and values beyond the Int32 range throw OverflowException; mtbf is handled the
                // same way.
                myItem.generation = (curItem.getProperty("generation", string.Empty) == string.Empty) ? (int?)null : int.Parse(curItem.getProperty("generation"), CultureInfo.InvariantCulture);
                // The id is read from the item's attribute, not from a property. ReadItem matches
                // against this value.
                myItem.id = curItem.getAttribute("id", string.Empty);
                // Only the exact text "1" gives true. A missing property falls back to "0", and
                // any other text, such as "true", also gives false.
                myItem.is_current = (curItem.getProperty("is_current", "0") == "1") ? true : false;
                myItem.is_released = (curItem.getProperty("is_released", "0") == "1") ? true : false;
                myItem.item_number = curItem.getProperty("item_number", string.Empty);
                // The item type is taken from the item's type attribute.
                myItem.item_type = curItem.getAttribute("type", string.Empty);
                myItem.keyed_name = curItem.getProperty("keyed_name", string.Empty);
                myItem.locked_by_id = curItem.getPropertyAttribute("locked_by_id", "keyed_name", string.Empty);
                myItem.major_rev = curItem.getProperty("major_rev", string.Empty);
                myItem.make_buy = curItem.getProperty("make_buy", string.Empty);
                myItem.managed_by_id = curItem.getPropertyAttribute("managed_by_id", "keyed_name", string.Empty);
                myItem.markup = curItem.getProperty("markup", string.Empty);
                myItem.minor_rev = curItem.getProperty("minor_rev", string.Empty);
                myItem.modified_by_id = curItem.getPropertyAttribute("modified_by_id", "keyed_name", string.Empty);
                myItem.modified_on = (curItem.getProperty("modified_on", string.Empty) == string.Empty) ? (DateTime?)null : DateTime.Parse(curItem.getProperty("modified_on"), CultureInfo.InvariantCulture);
                myItem.mtbf = (curItem.getProperty("mtbf", string.Empty) == string.Empty) ? (int?)null : int.Parse(curItem.getProperty("mtbf"), CultureInfo.InvariantCulture);
                myItem.name = curItem.getProperty("name", string.Empty);
                myItem.new_version = (curItem.getProperty("new_version", "0") == "1") ? true : false;
                myItem.not_lockable = (curItem.getProperty("not_lockable", "0") == "1") ? true : false;
                myItem.owned_by_id = curItem.getPropertyAttribute("owned_by_id", "keyed_name", string.Empty);
                myItem.part_number = curItem.getProperty("part_number", string.Empty);
                // Unlike the other *_id fields, permission_id stores the property value itself
                // rather than its keyed_name attribute.
                myItem.permission_id = curItem.getProperty("permission_id", string.Empty);
                myItem.release_date = (curItem.getProperty("release_date", string.Empty) == string.Empty) ? (DateTime?)null : DateTime.Parse(curItem.getProperty("release_date"), CultureInfo.InvariantCulture);
                myItem.release_status = curItem.getProperty("release_status", string.Empty);
                // The revision field is filled from major_rev, so it always holds the same text as
                // major_rev.
                myItem.revision = curItem.getProperty("major_rev", string.Empty);
                myItem.state = curItem.getProperty("state", string.Empty);
                myItem.superseded_date = (curItem.getProperty("superseded_date", string.Empty) == string.Empty) ? (DateTime?)null : DateTime.Parse(curItem.getProperty("superseded_date"), CultureInfo.InvariantCulture);
                myItem.unit = curItem.getProperty("unit", string.Empty);
                myItem.url_3d = curItem.getProperty("url_3d", string.Empty);
                myItem.url_thumbnail = curItem.getProperty("url_thumbnail", string.Empty);
                myItem.url_workspace = curItem.getProperty("url_workspace", string.Empty);
                // The weight field follows the same empty-to-null and invariant-culture decimal
                // rule as cost.
                myItem.weight = (curItem.getProperty("weight", string.Empty) == string.Empty) ? (decimal?)null : decimal.Parse(curItem.getProperty("weight"), CultureInfo.InvariantCulture);
                myItem.weight_basis = curItem.getProperty("weight_basis", string.Empty);
                myItem.work_stream = curItem.getProperty("work_stream", string.Empty);
                // Entities are added in the order the server returned them, and ReadItem's
                // first-match rule depends on that order.
                itemList.Add(myItem);
            }
            return itemList;
        }
    }

    /// <summary>
    /// Holds one Part's values in settable properties whose names match the Innovator property
    /// names read in ParseQueryResults. The nullable types leave room for an absent number or date.
    /// </summary>
    public class PartEntity
    {
        /// <summary>
        /// These are plain backing fields with no validation; the public properties read and write
        /// them directly.
        /// </summary>
        private string m_classification;
        private string m_config_id;
        private decimal? m_cost;
        private string m_cost_basis;
        private string m_created_by_id;
        private DateTime? m_created_on;
        private string m_css;
        private string m_current_state;
        private string m_description;
        private DateTime? m_effective_date;
        private int? m_generation;
        private string m_id;
        /// <summary>
        /// The bool fields default to false, which is the same result ParseQueryResults gives when
        /// a flag is missing.
        /// </summary>
        private bool m_is_current;
        private bool m_is_released;
        private string m_item_number;
        private string m_item_type;
        private string m_keyed_name;
        private string m_locked_by_id;
        private string m_major_rev;
        private string m_make_buy;
        private string m_managed_by_id;
        private string m_markup;
        private string m_minor_rev;
        private string m_modified_by_id;
        private DateTime? m_modified_on;
        private int? m_mtbf;
        private string m_name;
        private bool m_new_version;
        private bool m_not_lockable;
        private string m_owned_by_id;
        private string m_part_number;
        private string m_permission_id;
        private DateTime? m_release_date;
        private string m_release_status;
        private string m_revision;
        private string m_state;
        private DateTime? m_superseded_date;
        private string m_unit;
        private string m_url_3d;
        private string m_url_thumbnail;
        private string m_url_workspace;
        private decimal? m_weight;
        private string m_weight_basis;
        private string m_work_stream;

        public string classification { get { return m_classification; } set { m_classification = value; } }
        public string config_id { get { return m_config_id; } set { m_config_id = value; } }
        public decimal? cost { get { return m_cost; } set { m_cost = value; } }
        public string cost_basis { get { return m_cost_basis; } set { m_cost_basis = value; } }
        public string created_by_id { get { return m_created_by_id; } set { m_created_by_id = value; } }
        public DateTime? created_on { get { return m_created_on; } set { m_created_on = value; } }
        public string css { get { return m_css; } set { m_css = value; } }
        public string current_state { get { return m_current_state; } set { m_current_state = value; } }
        public string description { get { return m_description; } set { m_description = value; } }
        public DateTime? effective_date { get { return m_effective_date; } set { m_effective_date = value; } }
        public int? generation { get { return m_generation; } set { m_generation = value; } }
        /// <summary>
        /// This is the key ReadItem compares against, and it is taken from the item's id attribute.
        /// </summary>
        public string id { get { return m_id; } set { m_id = value; } }
        public bool is_current { get { return m_is_current; } set { m_is_current = value; } }
        public bool is_released { get { return m_is_released; } set { m_is_released = value; } }
        public string item_number { get { return m_item_number; } set { m_item_number = value; } }
        public string item_type { get { return m_item_type; } set { m_item_type = value; } }
        public string keyed_name { get { return m_keyed_name; } set { m_keyed_name = value; } }
        public string locked_by_id { get { return m_locked_by_id; } set { m_locked_by_id = value; } }
        public string major_rev { get { return m_major_rev; } set { m_major_rev = value; } }
        public string make_buy { get { return m_make_buy; } set { m_make_buy = value; } }
        public string managed_by_id { get { return m_managed_by_id; } set { m_managed_by_id = value; } }
        public string markup { get { return m_markup; } set { m_markup = value; } }
        public string minor_rev { get { return m_minor_rev; } set { m_minor_rev = value; } }
        public string modified_by_id { get { return m_modified_by_id; } set { m_modified_by_id = value; } }
        public DateTime? modified_on { get { return m_modified_on; } set { m_modified_on = value; } }
        public int? mtbf { get { return m_mtbf; } set { m_mtbf = value; } }
        public string name { get { return m_name; } set { m_name = value; } }
        public bool new_version { get { return m_new_version; } set { m_new_version = value; } }
        public bool not_lockable { get { return m_not_lockable; } set { m_not_lockable = value; } }
        public string owned_by_id { get { return m_owned_by_id; } set { m_owned_by_id = value; } }
        public string part_number { get { return m_part_number; } set { m_part_number = value; } }
        public string permission_id { get { return m_permission_id; } set { m_permission_id = value; } }
        public DateTime? release_date { get { return m_release_date; } set { m_release_date = value; } }
        public string release_status { get { return m_release_status; } set { m_release_status = value; } }
        public string revision { get { return m_revision; } set { m_revision = value; } }
        public string state { get { return m_state; } set { m_state = value; } }
        public DateTime? superseded_date { get { return m_superseded_date; } set { m_superseded_date = value; } }
        public string unit { get { return m_unit; } set { m_unit = value; } }
        public string url_3d { get { return m_url_3d; } set { m_url_3d = value; } }
        public string url_thumbnail { get { return m_url_thumbnail; } set { m_url_thumbnail = value; } }
        public string url_workspace { get { return m_url_workspace; } set { m_url_workspace = value; } }
        public decimal? weight { get { return m_weight; } set { m_weight = value; } }
        public string weight_basis { get { return m_weight_basis; } set { m_weight_basis = value; } }
        public string work_stream { get { return m_work_stream; } set { m_work_stream = value; } }
    }
}
