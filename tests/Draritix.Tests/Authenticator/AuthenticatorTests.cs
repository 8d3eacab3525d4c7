using System.Security.Cryptography;
using System.Text;
using Draritix.Authenticator;
using Draritix.Basics;
using Draritix.Data;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Authenticator;

/// <summary>
/// The rules that the Authenticator's jobs rest on and that are not WPF (the program is WPF and compiles only): its TOTP
/// codes and the finding of a code's time, the TOTP accounts in the keychain (add, find identical, edit, use, delete),
/// the parts of an otpauth link, making an account untraceable, the usage text of its command line, and its end of
/// life (039's EndOfLife.cs is compiled into the tests).
/// </summary>
[TestClass]
public class AuthenticatorTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(AuthenticatorTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(AuthenticatorTests));

    /// <summary>
    /// The codes follow RFC 6238 (its test vectors for SHA1, SHA256 and SHA512, eight digits), and a code of now made as
    /// the account list makes it is found back in the current interval, as "find the time of a password" does.
    /// </summary>
    [TestMethod]
    public void TotpCodesFollowRfc6238AndTheirTimeIsFound()
    {
        Assert.AreEqual(94287082, TimebasedOnetimePasswordGenerator.GetOneTimePasswordForTimestamp(59, 30, 8, new HMACSHA1(Encoding.ASCII.GetBytes("12345678901234567890"))));
        Assert.AreEqual(46119246, TimebasedOnetimePasswordGenerator.GetOneTimePasswordForTimestamp(59, 30, 8, new HMACSHA256(Encoding.ASCII.GetBytes("12345678901234567890123456789012"))));
        Assert.AreEqual(90693936, TimebasedOnetimePasswordGenerator.GetOneTimePasswordForTimestamp(59, 30, 8, new HMACSHA512(Encoding.ASCII.GetBytes("1234567890123456789012345678901234567890123456789012345678901234"))));
        Assert.AreEqual(7081804, TimebasedOnetimePasswordGenerator.GetOneTimePasswordForTimestamp(1111111109, 30, 8, new HMACSHA1(Encoding.ASCII.GetBytes("12345678901234567890"))));

        const string secret = "GEZDGNBVGY3TQOJQGEZDGNBVGY3TQOJQ"; // "12345678901234567890" in Base32
        string code = TimebasedOnetimePasswordGenerator.GetOneTimePassword(owner, executionOptions, secret, 30, 6, null, "SHA1");
        Assert.AreEqual(6, code.Length);
        Assert.IsTrue(code.All(char.IsDigit));

        DateTime? generatedUtc = TimebasedOnetimePasswordGenerator.GetOneTimePasswordGenerationUtcTime(owner, executionOptions, code, secret, 6, "SHA1", 30);
        Assert.IsNotNull(generatedUtc);
        Assert.IsTrue(DateTime.UtcNow - generatedUtc.Value < TimeSpan.FromSeconds(65));
    }

    /// <summary>
    /// A secret made for the default algorithm gives codes, a code made from another start of epoch passes the check
    /// with that start, and the time of a code that none of the recent intervals gave is not found.
    /// </summary>
    [TestMethod]
    public void GeneratedSecretsCodesAndTimesHoldTogether()
    {
        string secret = TimebasedOnetimePasswordGenerator.GenerateSharedSecret(owner, executionOptions);
        var startOfEpoch = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        string code = TimebasedOnetimePasswordGenerator.GetOneTimePassword(owner, executionOptions, secret, 30, 6, startOfEpoch, "SHA1");
        Assert.IsTrue(TimebasedOnetimePasswordGenerator.VerifyPasswordLocked(owner, executionOptions, null, secret, code, 30, 6, startOfEpoch));

        var hmac = new HMACSHA1(DataUtility.FromBase32String(owner, executionOptions, secret));
        long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        var recentCodes = Enumerable.Range(-2, 16).Select(slot => TimebasedOnetimePasswordGenerator.GetOneTimePasswordForTimestamp((ulong)(now - slot * 30), 30, 6, hmac)).ToHashSet();
        string unknownCode = Enumerable.Range(0, 1000000).First(c => !recentCodes.Contains(c)).ToString("D6");

        Assert.IsNull(TimebasedOnetimePasswordGenerator.GetOneTimePasswordGenerationUtcTime(owner, executionOptions, unknownCode, secret, 6, "SHA1", 30));
    }

    /// <summary>
    /// An account added without an id gets one; the keychain file keeps its secret encrypted and gives it back; an
    /// identical account is found with its registration as creation time, another secret is not; an edit and a use
    /// are kept in the file; a deleted account is gone, and a use of it fails.
    /// </summary>
    [TestMethod]
    public void KeychainKeepsTotpAccounts()
    {
        var registeredUtc = new DateTime(2026, 3, 1, 8, 0, 0, DateTimeKind.Utc);
        string secret = DataUtility.ToBase32String(owner, executionOptions, RandomNumberGenerator.GetBytes(20));
        var account = new SerializableTotpAccount(null, "jane.roe@sample.example", "Sample BV", secret, 30, 6, null, "SHA1", null, null, registeredUtc, null);

        var cache = new CredentialsCache(owner, executionOptions, null);
        cache.AddTotpAccount(owner, executionOptions, account);

        try
        {
            Assert.IsFalse(string.IsNullOrEmpty(account.Id));
            Assert.IsFalse(File.ReadAllText(KeychainConstants.GetCredentialsCacheFilePath(owner, executionOptions)).Contains(secret));

            SerializableTotpAccount stored = cache.GetTotpAccounts(owner, executionOptions).Accounts.Single(a => a.Id == account.Id);
            Assert.AreEqual(secret, stored.TotpSecret);
            Assert.AreEqual("Sample BV", stored.Issuer);

            var identical = new SerializableTotpAccount(null, "jane.roe@sample.example", "Sample BV", secret, 30, 6, null, "SHA1", null, null, DateTime.UtcNow, null);
            Assert.IsTrue(cache.IsTotpAccountRegistered(owner, executionOptions, identical, out List<Draritix.Data.Kdbx.Entry> existing));
            Assert.AreEqual(registeredUtc.ToLocalTime(), existing.Single().Times.CreationTime);

            identical.TotpSecret = DataUtility.ToBase32String(owner, executionOptions, RandomNumberGenerator.GetBytes(20));
            Assert.IsFalse(cache.IsTotpAccountRegistered(owner, executionOptions, identical, out existing));

            stored.Username = "john.doe@sample.example";
            cache.EditTotpAccount(owner, executionOptions, stored);
            DateTime usedBefore = stored.LastUsedDateUtc;
            SerializableTotpAccount used = cache.IncrementAccountUsage(owner, executionOptions, account.Id, true);
            Assert.IsTrue(used.LastUsedDateUtc >= usedBefore);

            SerializableTotpAccount reread = new CredentialsCache(owner, executionOptions, null).GetTotpAccounts(owner, executionOptions).Accounts.Single(a => a.Id == account.Id);
            Assert.AreEqual("john.doe@sample.example", reread.Username);
            Assert.AreEqual(used.LastUsedDateUtc, reread.LastUsedDateUtc);
        }
        finally
        {
            cache.DeleteTotpAccount(owner, executionOptions, account);
        }

        Assert.IsFalse(cache.GetTotpAccounts(owner, executionOptions).Accounts.Any(a => a.Id == account.Id));
        Assert.ThrowsExactly<ValidationException>(() => cache.IncrementAccountUsage(owner, executionOptions, account.Id, false));
    }

    /// <summary>
    /// The parts of an otpauth link as the account dialog reads them: one leading slash off the label, the query's
    /// values decoded and found whatever their case; making an account untraceable hashes a name to four characters,
    /// the same each time; only Base32 characters pass the secret's box, and the secret's bits are counted.
    /// </summary>
    [TestMethod]
    public void OtpAuthLinkPartsAndUntraceableNames()
    {
        var uri = new Uri("otpauth://totp/Sample%20BV:jane.roe@sample.example?secret=JBSWY3DPEHPK3PXP&issuer=Sample%20BV&Period=60");

        Assert.AreEqual("Sample BV:jane.roe@sample.example", uri.LocalPath.TrimStartMax(1, '/'));
        Assert.AreEqual("/x", "//x".TrimStartMax(1, '/'));

        Dictionary<string, string> parameters = HttpHelper.ParseQueryStringToDictionary(owner, executionOptions, uri.Query);
        Assert.AreEqual("JBSWY3DPEHPK3PXP", parameters["secret"]);
        Assert.AreEqual("Sample BV", parameters["issuer"]);
        Assert.AreEqual("60", parameters["period"]);
        Assert.IsFalse(parameters.ContainsKey("digits"));

        string hashed = SecurityUtility.HashPersonalInformation(owner, executionOptions, "jane.roe@sample.example", false);
        Assert.AreEqual(4, hashed.Length);
        Assert.AreEqual(hashed, SecurityUtility.HashPersonalInformation(owner, executionOptions, "jane.roe@sample.example", false));
        Assert.AreNotEqual(hashed, SecurityUtility.HashPersonalInformation(owner, executionOptions, "john.doe@sample.example", false));

        Assert.IsTrue(DataUtility.IsValidBase32Character('q'));
        Assert.IsFalse(DataUtility.IsValidBase32Character('1'));
        Assert.AreEqual(80, DataUtility.GetBitCountFromBase32String(owner, executionOptions, "JBSWY3DPEHPK3PXP"));
    }

    /// <summary>
    /// The usage text of /help names the program, each option with its aliases and value, the remarks and the examples.
    /// </summary>
    [TestMethod]
    public void UsageTextListsOptionsRemarksAndExamples()
    {
        CommandLineOption help = CommandLineOption.GetHelp(owner, executionOptions);
        CommandLineOption agent = CommandLineOption.GetAgent(owner, executionOptions);

        Assert.IsTrue(ParsedCommandLine.Parse(["/?"], [help, agent]).GetUsageRequested(owner, executionOptions));

        string usage = CommandLineUsage.Build(owner, executionOptions, "Draritix Authenticator", [help, agent], ["An option may also be written as -name."], ["prog \"otpauth://totp/x?secret=y\""]);
        string[] lines = usage.Split(Environment.NewLine);

        Assert.AreEqual("Draritix Authenticator", lines[0]);
        Assert.IsTrue(lines.Any(line => line.TrimStart().StartsWith("/help, /?") && line.Contains(help.Description)));
        Assert.IsTrue(lines.Any(line => line.Contains("/" + agent.Name + "=<code>") && line.Contains(agent.Description)));
        Assert.IsTrue(usage.IndexOf("An option may also", StringComparison.Ordinal) < usage.IndexOf("otpauth://", StringComparison.Ordinal));
    }

    /// <summary>
    /// The end of life stays in force: in use before 11 December 2027 with a notice once a week, export only for three
    /// months from then, ended after.
    /// </summary>
    [TestMethod]
    public void EndOfLifeAllowsExportOnlyForThreeMonths()
    {
        var end = new DateTime(2027, 12, 11, 0, 0, 0, DateTimeKind.Utc);

        Assert.IsFalse(EndOfLife.IsExportOnly(end.AddTicks(-1)));
        Assert.IsTrue(EndOfLife.IsExportOnly(end));
        Assert.IsTrue(EndOfLife.IsExportOnly(new DateTime(2028, 3, 10, 23, 59, 59, DateTimeKind.Utc)));
        Assert.IsFalse(EndOfLife.HasEnded(new DateTime(2028, 3, 10, 23, 59, 59, DateTimeKind.Utc)));
        Assert.IsTrue(EndOfLife.HasEnded(new DateTime(2028, 3, 11, 0, 0, 0, DateTimeKind.Utc)));
        Assert.IsFalse(EndOfLife.IsExportOnly(new DateTime(2028, 3, 11, 0, 0, 0, DateTimeKind.Utc)));

        var now = new DateTime(2027, 6, 1, 12, 0, 0, DateTimeKind.Utc);
        Assert.IsTrue(EndOfLife.IsNoticeDue(now, null));
        Assert.IsFalse(EndOfLife.IsNoticeDue(now, now.AddDays(-6)));
        Assert.IsTrue(EndOfLife.IsNoticeDue(now, now.AddDays(-7)));
        Assert.IsTrue(EndOfLife.IsNoticeDue(now, now.AddDays(1)));
        Assert.IsFalse(EndOfLife.IsNoticeDue(end, null));
    }
}
