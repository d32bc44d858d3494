/*
 * Sends a report for a user key to the reporting service and returns the outcome as a
 * SendReportResult instead of throwing. qhormwlc builds the request from the reporting
 * configuration and the report, gets an HttpClient carrying that user's access token from the base
 * class, posts through kqvrbszg.gvhmiiog and then disposes the client. qhormwld blocks on the same
 * call.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Torsavex.Licensing
{
  internal sealed class ReportingServiceClient : ServiceClientBase, kqvrbsxq
  {
    public ReportingServiceClient(TorsavexReporting reporting)
      : base((TorsavexService) reporting)
    {
    }

    public async Task<SendReportResult> qhormwlc(
      string userKey,
      Report report,
      CancellationToken cancellationToken = default (CancellationToken))
    {
      // The cast and the request building happen before the try, so a failure here propagates
      // instead of becoming a result.
      TorsavexReportingConfiguration configuration = (TorsavexReportingConfiguration) this.service.Configuration;
      Service.SendReportRequest request = new Service.SendReportRequest()
      {
        UserKey = userKey,
        MachineId = configuration.MachineId,
        ClientId = configuration.ClientId,
        ClientName = configuration.ClientName
      };
      request.Report = new Service.Report()
      {
        Name = report.Name,
        Version = report.Version,
        Encrypted = !string.IsNullOrEmpty(configuration.EncryptionKey),
        Date = report.Date.HasValue ? Service.Timestamp.FromDateTime(report.Date.Value) : (Service.Timestamp) null,
        Content = Service.ByteString.CopyFrom(ReportingServiceClient.GetReportContent(report, configuration.EncryptionKey))
      };
      SendReportResult result;
      // From here on, a null userKey, a disposed client, cancellation and HTTP failures are all
      // caught and returned as a failed SendReportResult.
      try
      {
        HttpClient client = await this.CreateAuthorizedHttpClientAsync(userKey);
        try
        {
          result = new SendReportResult(await kqvrbszg.gvhmiiog<Service.SendReportRequest, Service.SendReportResponse>(client, string.Empty, request, cancellationToken));
        }
        finally
        {
          client?.Dispose();
        }
      }
      catch (Exception ex)
      {
        result = new SendReportResult(ex);
      }
      return result;
    }

    public SendReportResult qhormwld(string userKey, Report report)
    {
      return this.qhormwlc(userKey, report).GetAwaiter().GetResult();
    }

    private static byte[] GetReportContent(Report report, string encryptionKey)
    {
      string content = report?.Content;
      // Blank content gives an empty array even when Encrypted is true. Without a key, content
      // such as "abc" becomes its three UTF-8 bytes; with a key, StringEncrypter produces the
      // bytes.
      return string.IsNullOrWhiteSpace(content) ? new byte[0] : (string.IsNullOrEmpty(encryptionKey) ? Encoding.UTF8.GetBytes(report.Content) : StringEncrypter.EncryptToBytes(report.Content, encryptionKey));
    }
  }
}
