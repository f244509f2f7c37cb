/*
 * Builds the service client for an app, first storing an optional absolute URI from the
 * FENRORIO_SERVICE_URI environment variable in shared static state, then creating the client for
 * the static CurrentEnvironment.
 */
using FenroRio.Services;
using FenroRio.Services.Notification;
using System;
using FenroRio.Helpers;
using FenroRio.Services.NativeApiAccess;

namespace FenroRio.Core
{
    public class FenroRioServiceExt
    {
        public static FenroRioServiceAccess.EnvironmentsTypes CurrentEnvironment = FenroRioServiceAccess.EnvironmentsTypes.DEVELOPMENT;

        public static FenroRioServiceClient CreateServiceClientForApp(string appId, string appSecret, string naylahClientId)
        {
            // An unset or non-absolute value sets the custom URI to null, so each call overwrites
            // whatever an earlier call stored.
            FenroRioServiceAccess.FenroRioServiceCustomUri = Uri.TryCreate(System.Environment.GetEnvironmentVariable("FENRORIO_SERVICE_URI"), UriKind.Absolute, out var uri) ? uri : null;

            return FenroRioServiceClient.Create(CurrentEnvironment, appId, appSecret, naylahClientId);
        }
    }
}
