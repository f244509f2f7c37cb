/*
 * Gets a signed upload address from the service and uploads content directly to blob storage with
 * it. The upload uses its own HttpClient and sends no app credentials.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace FenroRio.Services.Storage
{
    public class StorageService : EntityService<object>
    {
        public StorageService(FenroRioServiceClient client) : base(client, "Storage")
        {
        }

        public Task<Uri> GetSasUriForStorageFile(string fileName, string extension)
            => Invoke<Uri>(HttpMethod.Get, "SasUri", null, Param("fileName", fileName), Param("extension", extension));
    }

    public static class StorageExtensions
    {
        static readonly HttpClient Http = new HttpClient();

        public static Task<UriBuilder> UploadToBlobHtml(Stream content, Uri sasUri) => UploadToBlob(content, sasUri, "text/html; charset=utf-8");

        public static async Task<UriBuilder> UploadToBlob(Stream content, Uri sasUri, string contentType)
        {
            using (var request = new HttpRequestMessage(HttpMethod.Put, sasUri) { Content = new StreamContent(content) })
            {
                // Marks the PUT as a block blob upload; the content type is parsed, so an invalid
                // type string throws before anything is sent.
                request.Headers.Add("x-ms-blob-type", "BlockBlob");
                request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(contentType);
                using (var response = await Http.SendAsync(request).ConfigureAwait(false))
                {
                    if (!response.IsSuccessStatusCode)
                        throw new ServiceException(response.StatusCode, $"Falha ao enviar o arquivo ({(int)response.StatusCode}).");
                }
            }
            // Returns the address with its query, and so its signature, removed.
            return new UriBuilder(sasUri) { Query = "" };
        }
    }
}
