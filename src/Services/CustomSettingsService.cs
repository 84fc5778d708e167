/*
 * Static helpers that stage CustomSetting changes on a UserFeedbackContext; none of them saves, so
 * the caller must call SaveChanges. UpdateOrCreate builds on Find, which builds on Query.
 */
using System.Linq;
using Sellerix.UserFeedbacks.DAL.Models;

namespace Sellerix.UserFeedbacks.DAL.Services
{
    public static class CustomSettingsService
    {
        public static CustomSetting Create(UserFeedbackContext context, byte key, string value)
        {
            return context.CustomSettings.Add(new CustomSetting(key, value));
        }

        /// <summary>
        /// A null key or a null or empty value skips that filter, so Query(context, 3, "") returns
        /// the key-3 setting whatever its value is.
        /// </summary>
        public static IQueryable<CustomSetting> Query(UserFeedbackContext context, byte? key = null, string value = null)
        {
            IQueryable<CustomSetting> q = context.CustomSettings;
            if (key != null)
                q = q.Where(x => x.Key == key);
            if (!string.IsNullOrEmpty(value))
                q = q.Where(x => x.Value == value);
            return q;
        }

        public static CustomSetting Find(UserFeedbackContext context, byte key)
        {
            return Query(context, key).FirstOrDefault();
        }

        public static void Remove(UserFeedbackContext context, CustomSetting customSetting)
        {
            context.CustomSettings.Remove(customSetting);
        }

        /// <summary>
        /// Find returns null when the key is absent, which sends the call to Create; otherwise the
        /// existing row's value is replaced.
        /// </summary>
        public static CustomSetting UpdateOrCreate(UserFeedbackContext context, byte settingsKey, string value)
        {
            var customSetting = Find(context, settingsKey);
            if (customSetting == null)
                return Create(context, settingsKey, value);
            customSetting.Update(value);
            return customSetting;
        }
    }
}
