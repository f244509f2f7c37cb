/*
 * Holds process-wide endpoint settings; the service address must be set before any request, or
 * ServiceUri throws.
 */
using System;

namespace FenroRio.Services
{
    public static class FenroRioServiceAccess
    {
        public enum EnvironmentsTypes { DEVELOPMENT, Dev, Test, Quality, Production }

        public static Uri FenroRioServiceCustomUri { get; set; }

        public static EnvironmentsTypes CurrentEnvironment { get; set; }

        /// <summary>
        /// A trailing slash is forced so that relative paths are appended to the base path rather
        /// than replacing its last segment.
        /// </summary>
        internal static Uri ServiceUri => FenroRioServiceCustomUri == null
            ? throw new InvalidOperationException($"Endereço do serviço não configurado para o ambiente {CurrentEnvironment}.")
            : new Uri(FenroRioServiceCustomUri.AbsoluteUri.TrimEnd('/') + "/");
    }
}
