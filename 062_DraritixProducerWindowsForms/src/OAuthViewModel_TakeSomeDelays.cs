using System.Threading.Tasks;
using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms;

public partial class OAuthViewModel
{
    /// <summary> Takes the some delay. </summary>
    private Task TakeSomeDelay(GlobalState owner, ExecutionOptions executionOptions, string providerName, bool isTotpPresent, bool isClientSecretPresent)
    {
        // Random jitter before filling in Exact Online forms: 5–24 ms with a client secret,
        // 250–999 ms on the TOTP step, otherwise 50–499 ms. All other providers get no delay.
        int delayMs;

        // The switch reads the property; the providerName argument is used only for the trace
        // lines.
        switch(ProviderName)
        {
            case "ExactOnlineAll":
            case "ExactOnlineForDraritixBusiness":
            case "ExactOnlineRest":
            case "ExactOnline":
            {
                // The authorization server may enforce strict rate limits on authorization code exchange attempts. 
                // If you exceed the rate limit, your app may stop working. 
                // To avoid this scenario, you must ensure that the token endpoint (or any other endpoint that requires a client secret in the request or authorization header) is only called once for a given authorization code. 
                // Blocking brute-force requests is also recommended.
                // From https://developers.exactonline.com/#OAuth_2_0_Implementation_Guidelines.html

                if (isClientSecretPresent)
                {
                    var numberOfMsMin = 5;
                    var numberOfMsMax = 25;

                    int numberOfMs;

                    // System.Random is not thread-safe, so the shared instance is only used under
                    // this lock.
                    lock (DelayRandomizerLock)
                    {
                        // Next's upper bound is exclusive, so with min 5 and max 25 the result
                        // lies between 5 and 24 ms.
                        numberOfMs = numberOfMsMin + DelayRandomizer.Next(0, numberOfMsMax - numberOfMsMin);
                    }

                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"Little to no delay on OAuth progress for {numberOfMs:N0} ms since client secret is present.",
                        "itgenoam065", null, null, numberOfMs, null, null, null, providerName);

                    delayMs = numberOfMs;
                }
                else if (((!_inTwoStepLogin && NumberOfDocumentsCompleted == 2) ||
                          (_inTwoStepLogin && NumberOfDocumentsCompleted == 3)) &&
                         isTotpPresent)
                {
                    var numberOfMsMin = 250;
                    var numberOfMsMax = 1000;

                    int numberOfMs;

                    lock (DelayRandomizerLock)
                    {
                        numberOfMs = numberOfMsMin + DelayRandomizer.Next(0, numberOfMsMax - numberOfMsMin);
                    }

                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"Delay OAuth progress for {numberOfMs:N0} ms for TOTP verification code.",
                        "itgenoam066", null, null, numberOfMs, null, null, null, providerName);

                    delayMs = numberOfMs;
                }
                else
                {
                    var numberOfMsMin = 50;
                    var numberOfMsMax = 500;

                    int numberOfMs;

                    lock (DelayRandomizerLock)
                    {
                        numberOfMs = numberOfMsMin + DelayRandomizer.Next(0, numberOfMsMax - numberOfMsMin);
                    }

                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"Delay OAuth progress for {numberOfMs:N0} ms for user name/password.",
                        "itgenoam051", null, null, numberOfMs, null, null, null, providerName);

                    delayMs = numberOfMs;
                }

                break;
            }

            default:
            {
                delayMs = 0;
                
                break;
            }
        }

        // A zero delay returns a completed task, so the caller does not yield.
        return delayMs > 0 ? Task.Delay(delayMs) : Task.CompletedTask;
    }
}
