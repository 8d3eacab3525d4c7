/*
 * Hands out view models for binding. The two comparison view models are static, so every locator
 * instance returns the same shared objects.
 */
namespace Draritix.Producer.Windows.Forms.ViewModel
{
    public class ViewModelLocator
    {
        static PropertyCompareViewModel propertyCompare = new PropertyCompareViewModel();

        public PropertyCompareViewModel PropertyCompare
        {
            get
            {
                return propertyCompare;
            }
        }

        static ContentCompareViewModel contentCompare = new ContentCompareViewModel(); 
        
        public ContentCompareViewModel ContentCompare
        {
            get
            {
                return contentCompare;
            }
        }

        public Draritix.Producer.Data.Translations Translations
        {
            get
            {
                // Read from DataContext.Current on each access, not cached here.
                return Draritix.Producer.Data.DataContext.Current.Translations;
            }
        }
    }
}
