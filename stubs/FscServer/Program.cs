// Stand-in for the fiscalization service (FSC): answers the plain-text HTTP protocol the driver
// core's client speaks (ping, registration data of a token, confirmation of a token, central
// settings) from files in a data folder. Nothing is invented: a missing file is an error answer.
using System;
using System.IO;
using System.Net;
using System.Text;

namespace FscServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.WriteLine("Использование: mono FscServer.exe http://127.0.0.1:8087/fsc/ <папка данных>");
                return 1;
            }

            string basePath = new Uri(args[0]).AbsolutePath;
            string dataFolder = Path.GetFullPath(args[1]);

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(args[0]);
            listener.Start();
            Console.WriteLine("Сервис фискализации (заглушка) слушает {0}, данные: {1}", args[0], dataFolder);

            // Runs until the process is killed (Ctrl+C, SIGTERM)
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                HttpListenerRequest request = context.Request;
                string name = request.Url.AbsolutePath.Substring(basePath.Length);
                string token = request.QueryString["token"] ?? "";
                string hash = request.QueryString["hash"];
                string line = string.Format("{0:yyyy-MM-dd HH:mm:ss} {1} {2}{3}{4} ->",
                    DateTime.Now, request.HttpMethod, name,
                    token.Length > 0 ? " token=" + token : "",
                    hash != null ? " hash=" + hash : "");

                // Mono has already answered a POST without Content-Length with 411 and closed it
                if (request.HttpMethod == "POST" && request.Headers["Content-Length"] == null && request.Headers["Transfer-Encoding"] == null)
                {
                    Console.WriteLine("{0} 411 (нет Content-Length)", line);
                    continue;
                }

                int status;
                string body;
                try
                {
                    status = Answer(request.HttpMethod + " " + name, token, dataFolder, request, out body);
                }
                catch (Exception exception)
                {
                    status = 500;
                    body = "Ошибка сервиса фискализации: " + exception.Message;
                }
                Console.WriteLine("{0} {1} {2}", line, status, status == 200 ? "" : body);

                byte[] bytes = Encoding.UTF8.GetBytes(body);
                context.Response.StatusCode = status;
                context.Response.ContentType = "text/plain; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private static int Answer(string request, string token, string dataFolder, HttpListenerRequest httpRequest, out string body)
        {
            string tokenFile = Path.Combine(dataFolder, "tokens", token + ".txt");
            string confirmedFile = Path.Combine(dataFolder, "confirmed", token);
            string settingsFile = Path.Combine(dataFolder, "settings.txt");

            switch (request)
            {
                case "GET ping":
                    body = "OK";
                    return 200;

                case "GET registration":
                    if (!File.Exists(tokenFile)) return NotFound(token, out body);
                    body = File.ReadAllText(tokenFile, Encoding.UTF8);
                    return 200;

                case "POST confirmation":
                    if (!File.Exists(tokenFile)) return NotFound(token, out body);
                    if (File.Exists(confirmedFile))
                    {
                        body = string.Format("Токен инициализации \"{0}\" уже подтверждён", token);
                        return 409;
                    }
                    // Records what the client sent with the confirmation
                    Directory.CreateDirectory(Path.GetDirectoryName(confirmedFile));
                    using (StreamReader reader = new StreamReader(httpRequest.InputStream, Encoding.UTF8))
                        File.WriteAllText(confirmedFile, reader.ReadToEnd());
                    body = "OK";
                    return 200;

                case "GET settings":
                    if (!File.Exists(settingsFile))
                    {
                        body = "Центральные настройки не заданы на сервисе фискализации";
                        return 404;
                    }
                    body = File.ReadAllText(settingsFile, Encoding.UTF8);
                    return 200;

                default:
                    body = "Неизвестный запрос к сервису фискализации: " + request;
                    return 404;
            }
        }

        private static int NotFound(string token, out string body)
        {
            body = string.Format("Токен инициализации \"{0}\" не найден", token);
            return 404;
        }
    }
}
