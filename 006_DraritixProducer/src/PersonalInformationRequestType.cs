/*
 * Five request kinds: four end in EmailAddressIsRequired, and one names a stay-informed address.
 */
namespace Draritix.Producer;

public enum PersonalInformationRequestType
{
    StayInformedEmailAddress,
    OnlineAssistanceEmailAddressIsRequired,
    FreeLicenseEmailAddressIsRequired,
    TrialLicenseEmailAddressIsRequired,
    PublicDataLicenseEmailAddressIsRequired
}
