// Stand-in for Plugin.Fingerprint (platform-neutral part): a scan prints a line and takes its result (a status name) from CrossFingerprint.Answers; none means Canceled.
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;

namespace Plugin.Fingerprint.Abstractions
{
    /// <summary>
    /// The plugin's enum has more statuses, such as TooManyAttempts and NotAvailable. An answer
    /// naming one of those does not parse here, so it gives Canceled.
    /// </summary>
    public enum FingerprintAuthenticationResultStatus { Succeeded, FallbackRequested, Failed, Canceled }

    public class AuthenticationRequestConfiguration
    {
        public AuthenticationRequestConfiguration(string reason) => Reason = reason;

        public string Reason { get; }
        public bool AllowAlternativeAuthentication { get; set; }
        public string CancelTitle { get; set; }
        public string FallbackTitle { get; set; }
        public bool UseDialog { get; set; }
    }

    public class FingerprintAuthenticationResult
    {
        public FingerprintAuthenticationResultStatus Status { get; set; }
    }

    public interface IFingerprint
    {
        Task<bool> IsAvailableAsync(bool allowAlternativeAuthentication = false);
        Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration authRequestConfig);
    }
}

namespace Plugin.Fingerprint
{
    using Plugin.Fingerprint.Abstractions;

    public static class CrossFingerprint
    {
        /// <summary>Results of the next scans, e.g. "Succeeded", "Failed" or "Canceled".</summary>
        public static readonly ConcurrentQueue<string> Answers = new ConcurrentQueue<string>();

        public static IFingerprint Current { get; set; } = new PromptFingerprint();

        private class PromptFingerprint : IFingerprint
        {
            // The device has a fingerprint reader with an enrolled finger.
            public Task<bool> IsAvailableAsync(bool allowAlternativeAuthentication = false) => Task.FromResult(true);

            public Task<FingerprintAuthenticationResult> AuthenticateAsync(AuthenticationRequestConfiguration config)
            {
                var status = Answers.TryDequeue(out var answer) && Enum.TryParse(answer, true, out FingerprintAuthenticationResultStatus given) ? given : FingerprintAuthenticationResultStatus.Canceled;
                Console.WriteLine($"[fingerprint] {config.Reason} [{config.CancelTitle}] {status}");
                return Task.FromResult(new FingerprintAuthenticationResult { Status = status });
            }
        }
    }
}
