/*
 * A key-value setting row whose byte primary key allows keys 0 through 255; Update replaces only
 * the value.
 */
using System.ComponentModel.DataAnnotations;

namespace Sellerix.UserFeedbacks.DAL.Models
{
    public class CustomSetting
    {
        [Key]
        public byte Key { get; set; }
        public string Value { get; set; }

        /// <summary>
        /// Parameterless constructor used by Entity Framework when it loads rows.
        /// </summary>
        public CustomSetting()
        {

        }

        public CustomSetting(byte key, string value)
        {
            Key = key;
            Value = value;
        }

        public void Update(string value)
        {
            Value = value;
        }
    }
}
