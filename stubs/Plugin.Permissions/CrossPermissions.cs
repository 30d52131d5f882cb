// Stand-in for Plugin.Permissions: a prompt prints a line and takes its answer (a PermissionStatus name) from CrossPermissions.Answers; none means Denied.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Plugin.Permissions.Abstractions
{
    public enum Permission { Location, Photos, Storage }

    public enum PermissionStatus { Denied, Granted, Unknown }

    public interface IPermissions
    {
        Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission);
        Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions);
    }
}

namespace Plugin.Permissions
{
    using Plugin.Permissions.Abstractions;

    public static class CrossPermissions
    {
        /// <summary>What the user answers to the next prompts, e.g. "Granted" or "Denied".</summary>
        public static readonly ConcurrentQueue<string> Answers = new ConcurrentQueue<string>();

        public static IPermissions Current { get; } = new PromptPermissions();

        private class PromptPermissions : IPermissions
        {
            // What the user answered, kept like the device (its data folder, TALMELIX_DATA) keeps it for the app.
            private readonly ConcurrentDictionary<(string, Permission), PermissionStatus> _Answered = new ConcurrentDictionary<(string, Permission), PermissionStatus>();

            private static (string, Permission) Key(Permission permission) => (Environment.GetEnvironmentVariable("TALMELIX_DATA"), permission);

            public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission)
                => Task.FromResult(_Answered.TryGetValue(Key(permission), out var status) ? status : PermissionStatus.Unknown);

            public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
            {
                var result = new Dictionary<Permission, PermissionStatus>();
                foreach (var permission in permissions)
                {
                    var status = Answers.TryDequeue(out var answer) && Enum.TryParse(answer, true, out PermissionStatus given) ? given : PermissionStatus.Denied;
                    Console.WriteLine($"[permission] allow {permission}? {status}");
                    result[permission] = _Answered[Key(permission)] = status;
                }
                return Task.FromResult(result);
            }
        }
    }
}
