/*
 * Logs each request and response passing through the pipeline via the cross-platform logger.
 * Invoke first logs the request, then swaps the response body for an in-memory buffer and runs the
 * rest of the pipeline. LogResponse then reads that buffer, copies it to the real stream and puts
 * the real stream back.
 */
using Talvobex.CrossPlatform;
using System.Text;

namespace AutoTEF.Service.Middlewares
{
	public sealed class LogginMiddleware
	{
		/// <summary>
		/// Downstream pipeline; its writes land in the buffer that Invoke sets up.
		/// </summary>
		private readonly RequestDelegate _next;

		public LogginMiddleware(RequestDelegate next)
		{
			_next = next;
		}

		public async Task Invoke(HttpContext context)
		{
			await LogRequest(context.Request);

			// Kept so that LogResponse can forward the buffered output to the client stream and
			// restore it.
			var originalResponseBody = context.Response.Body;

			using (var responseBody = new MemoryStream())
			{
				context.Response.Body = responseBody;
				// LogResponse runs inside the using block because the buffer is disposed when the
				// block ends, after which it could no longer be read or copied.
				await _next(context);
				await LogResponse(context, responseBody, originalResponseBody);
			}
		}

		private async Task LogResponse(HttpContext context, MemoryStream responseBody, Stream originalResponseBody)
		{
			try
			{
				var logString = new StringBuilder();
				logString.AppendLine("Outgoing Response Slim:");

				// Log Headers
				foreach (var (key, value) in context.Response.Headers)
				{
					logString.AppendLine($"{key}: {value}");
				}

				// Log Body
				responseBody.Position = 0;
				// Reads the buffer from position 0 to the end, which leaves the position at the
				// end.
				var responseBodyContent = await new StreamReader(responseBody).ReadToEndAsync();
				logString.AppendLine("Body: ");
				logString.AppendLine(responseBodyContent);

				// Important for StreamReader!!! otherwise following code does not read the stream(position > 0)
				responseBody.Position = 0;
				await responseBody.CopyToAsync(originalResponseBody);
				// Restoring the original stream sends any later writes to the client instead of to
				// the buffer that is about to be disposed.
				context.Response.Body = originalResponseBody;

				CrossPlatformController.Logger.Info(logString.ToString());
			}
			catch (Exception)
			{
				throw;
			}
		}

		private async Task LogRequest(HttpRequest request)
		{
			try
			{
				var logString = new StringBuilder();
				logString.AppendLine("Incoming Request Slim:");
				logString.AppendLine($"HTTP {request.Method}: Request Url({request.Path})");
				logString.AppendLine($"Host: {request.Host}");
				logString.AppendLine($"Content-Type: {request.ContentType}");
				logString.AppendLine($"Content-Length: {request.ContentLength}");

				// Log Body
				request.EnableBuffering();
				// Buffering lets the body be read here and read again by downstream handlers, and
				// resetting the position after this read makes their read start at the beginning.
				request.Body.Position = 0;
				var requestBody = await new StreamReader(request.Body).ReadToEndAsync();
				request.Body.Position = 0;

				logString.AppendLine("Body: ");
				logString.AppendLine(requestBody);
				CrossPlatformController.Logger.Info(logString.ToString());
			}
			catch (Exception)
			{
				throw;
			}
		}
	}
}
