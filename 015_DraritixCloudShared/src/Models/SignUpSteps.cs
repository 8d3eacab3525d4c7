/*
 * Numbers the sign-up steps 1 to 13, each name starting with its own number. Steps 8 and 9 are the
 * failed and successful MFA outcomes after step 7.
 */
namespace Draritix.Cloud.Shared.Models;

public static class SignUpSteps
{
    public const int STEP_1_EMAIL_ADDRESS = 1;
    public const int STEP_2_DATA_PLATFORM_TOOL = 2;
    public const int STEP_3_USE_NAME_COMPANY = 3;
    public const int STEP_4_PASSWORD = 4;
    public const int STEP_5_CONFIRMATION_CODE = 5;
    public const int STEP_6_LOGON_FIRST = 6;
    public const int STEP_7_MFA_START = 7;
    public const int STEP_8_MFA_FAILED = 8;
    public const int STEP_9_MFA_SUCCESS = 9;
    public const int STEP_10_SKIP_ORGANISATION = 10;
    public const int STEP_11_EXISTING_ORGANISATION = 11;
    public const int STEP_12_NEW_ORGANISATION = 12;
    public const int STEP_13_LOGON_BRIDGE_ONLINE_FIRST = 13;
}
