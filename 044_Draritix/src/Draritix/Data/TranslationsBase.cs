namespace Draritix.Data
{
    public abstract class TranslationsBase : ITranslations
    {
        protected TranslationsBase()
        {
        }

        /// <summary>
        /// Resolves through the current data context. Derived classes may override the lookup.
        /// </summary>
        public virtual string GetTranslation(string key)
        {
            return DataContextProvider.Current.DataContext.GetTranslation(key);
        }

    }
}
