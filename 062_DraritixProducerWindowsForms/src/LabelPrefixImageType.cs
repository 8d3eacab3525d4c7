/*
 * Image shown before a label. None is the default, and the other values cover phone kinds, email
 * and URL.
 */
namespace Draritix.Producer.Windows.Forms
{
  public enum LabelPrefixImageType
  {
    None,
    PhoneHome,
    PhoneWork,
    PhoneMobile,
    PhoneExtension,
    PhoneFax,
    PhoneSip,
    Email,
    Url
  }
}
