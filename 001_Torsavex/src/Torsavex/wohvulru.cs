/*
 * Service driven by a management configuration, which an optional static callback can adjust when
 * OnConfiguring is invoked. drbxajnq turns a token into a connection object. That object holds a
 * gRPC channel to the configured service URL, the configured user name, and credentials built from
 * that name and the token.
 */
using System;
using System.Threading;
using Torsavex.Licensing;

namespace Torsavex
{
    namespace Licensing
    {
        sealed class wohvulru : TorsavexService
        {
            static Action<TorsavexManagementConfiguration> configure;
            /// <summary>
            /// Created with a count of one and disposed in Dispose(true).
            /// </summary>
            readonly SemaphoreSlim semaphore;

            public TorsavexManagementConfiguration kpjybaok
            {
                get { return (TorsavexManagementConfiguration)Configuration; }
            }

            public wohvulru()
            {
                semaphore = new SemaphoreSlim(1);
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    semaphore.Dispose();
                }

                base.Dispose(disposing);
            }

            protected override TorsavexServiceConfiguration CreateDefaultConfiguration()
            {
                return new TorsavexManagementConfiguration();
            }

            protected override void OnConfiguring(TorsavexServiceConfiguration configuration)
            {
                if (configure != null)
                {
                    configure((TorsavexManagementConfiguration)configuration);
                }
            }

            /// <summary>
            /// Requires a non-empty Username in the configuration; otherwise it throws
            /// InvalidOperationException before any channel is created.
            /// </summary>
            internal override wohvulrv drbxajnq(string token, string scope)
            {
                string userName = kpjybaok.Username;
                if (string.IsNullOrEmpty(userName))
                {
                    throw new InvalidOperationException(wohvumdg.wwilrnpc("", 63127));
                }

                string credentials = wohvumdg.wwilrnpc("", 61727) + userName + token;

                wohvulrv connection = new wohvulrv();
                // Uses the configured channel options when they are set, and otherwise a default
                // GrpcChannelOptions.
                connection.pgruvsoy = Grpc.Net.Client.GrpcChannel.ForAddress(kpjybaok.ServiceUrl, kpjybaok.ChannelOptions ?? new Grpc.Net.Client.GrpcChannelOptions());
                connection.pgruvsoz = userName;
                connection.pgruvspa = new wohvuluf(credentials) { avemtawq = token };

                return connection;
            }
        }
    }
}
