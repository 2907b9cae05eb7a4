// FSCPortal: a stand-in for the vendor's portal web services (licence, support, admin), for
// running and testing this program without the vendor's server. It hosts the three SOAP
// contracts from FolderSizeCalc.info.dll with WCF ServiceHost and basicHttpBinding on 127.0.0.1:
//   <base>FSCLicenceService.asmx, <base>FSCSupportService.asmx, <base>FSCAdminService.asmx
// (base from the first argument, default http://127.0.0.1:8731/).
// The licence service always refuses (no activation file, no uninstall); the admin sign-in
// always refuses. Install counts and error reports are kept in memory (error reports are also
// appended to FSC_ErrorReports.txt beside the exe); installers are served from the folder
// "updates" beside the exe.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Text;
using System.Threading;
using FolderSizeCalc.info.web.services.admin;
using FolderSizeCalc.info.web.testing.licence;
using FolderSizeCalc.info.web.testing.support;

namespace FSCPortal
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class PortalService : FSCLicenceServiceSoap, FSCSupportServiceSoap, FSCAdminServiceSoap
    {
        class ErrorReport { public DateTime Received; public List<string> Lines; }

        readonly object gate = new object();
        readonly Dictionary<string, int> installCounts = new Dictionary<string, int>(StringComparer.Ordinal);
        readonly List<ErrorReport> errorReports = new List<ErrorReport>();

        public static string UpdatesFolder { get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "updates"); } }
        public static string ReportsFile { get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FSC_ErrorReports.txt"); } }

        // ---- licence ----

        public CountTrialUserInstallsResponse CountTrialUserInstalls(CountTrialUserInstallsRequest request)
        {
            string version = (request == null ? null : request.version) ?? "";
            lock (gate)
            {
                int n;
                installCounts.TryGetValue(version, out n);
                installCounts[version] = n + 1;
            }
            return new CountTrialUserInstallsResponse();
        }

        // A licence server that always refuses: no activation file.
        public ActivateUserResponse ActivateUser(ActivateUserRequest request)
        {
            return new ActivateUserResponse { ActivateUserResult = null };
        }

        public UninstallFSCUserResponse UninstallFSCUser(UninstallFSCUserRequest request)
        {
            return new UninstallFSCUserResponse { UninstallFSCUserResult = false };
        }

        public DateTime ServerTime()
        {
            return DateTime.UtcNow;
        }

        // ---- support ----

        public SendErrorReportResponse SendErrorReport(SendErrorReportRequest request)
        {
            var report = new ErrorReport { Received = DateTime.UtcNow, Lines = new List<string>() };
            if (request != null && request.errorInfo != null)
                foreach (string line in request.errorInfo) report.Lines.Add(line ?? "");

            var text = new StringBuilder();
            text.AppendLine("=== Error report received " + report.Received.ToString("yyyy-MM-dd HH:mm:ss") + " UTC");
            foreach (string line in report.Lines) text.AppendLine(line);
            text.AppendLine();
            lock (gate)
            {
                errorReports.Add(report);
                File.AppendAllText(ReportsFile, text.ToString(), new UTF8Encoding(false));
            }
            return new SendErrorReportResponse { SendErrorReportResult = true };
        }

        public CheckForUpdatesResponse CheckForUpdates(CheckForUpdatesRequest request)
        {
            string answer = "";
            Version sent = ParseVersion(request == null ? null : request.version);
            if (sent != null && Directory.Exists(UpdatesFolder))
            {
                Version best = sent;
                foreach (string path in Directory.GetFiles(UpdatesFolder))
                {
                    string name = Path.GetFileNameWithoutExtension(path);
                    int us = name.LastIndexOf('_');
                    if (us < 0) continue;
                    Version v = ParseVersion(name.Substring(us + 1));
                    if (v != null && v > best) { best = v; answer = Path.GetFileName(path); }
                }
            }
            return new CheckForUpdatesResponse { CheckForUpdatesResult = answer };
        }

        public ReturnFileResponse ReturnFile(ReturnFileRequest request)
        {
            string key = request == null ? null : request.key;
            byte[] bytes = null;
            if (!string.IsNullOrEmpty(key) && key.IndexOf('\\') < 0 && !key.Contains("..")
                && key.IndexOfAny(Path.GetInvalidFileNameChars()) < 0)
            {
                string path = Path.Combine(UpdatesFolder, key);
                if (File.Exists(path)) bytes = File.ReadAllBytes(path);
            }
            return new ReturnFileResponse { ReturnFileResult = bytes };
        }

        // Versions are compared with missing parts as 0, so "2.0" equals "2.0.0.0".
        static Version ParseVersion(string text)
        {
            Version v;
            if (text == null || !Version.TryParse(text.Trim(), out v)) return null;
            return new Version(v.Major, v.Minor, Math.Max(v.Build, 0), Math.Max(v.Revision, 0));
        }

        // ---- admin ----

        // A plain stand-in has no administrators: the sign-in always refuses.
        public string CheckAdminLogin(NetworkCredential cred, string hash)
        {
            return "false";
        }

        // flag 0: error reports (Received, Report); flag 2: install counts (Version, Count);
        // anything else: an empty table. Rows are kept when any field contains the filter
        // (ignoring case); "" or null keeps all. value, isSet and hash are ignored.
        public byte[] GetData(int flag, string filter, string value, bool isSet, string hash)
        {
            DataTable table;
            lock (gate)
            {
                if (flag == 0)
                {
                    table = new DataTable("ErrorReports");
                    table.Columns.Add("Received", typeof(DateTime));
                    table.Columns.Add("Report", typeof(string));
                    foreach (ErrorReport r in errorReports)
                        table.Rows.Add(r.Received, string.Join(Environment.NewLine, r.Lines));
                }
                else if (flag == 2)
                {
                    table = new DataTable("InstallCounts");
                    table.Columns.Add("Version", typeof(string));
                    table.Columns.Add("Count", typeof(int));
                    foreach (var pair in installCounts.OrderBy(p => p.Key, StringComparer.Ordinal))
                        table.Rows.Add(pair.Key, pair.Value);
                }
                else
                {
                    table = new DataTable("Data" + flag);
                }
            }

            if (!string.IsNullOrEmpty(filter))
                foreach (DataRow row in table.Rows.Cast<DataRow>().ToList())
                    if (!row.ItemArray.Any(f => Convert.ToString(f).IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0))
                        table.Rows.Remove(row);

            using (var stream = new MemoryStream())
            {
                using (var writer = new StreamWriter(stream, new UTF8Encoding(false)))
                    table.WriteXml(writer, XmlWriteMode.WriteSchema);
                return stream.ToArray();
            }
        }
    }

    public static class Program
    {
        static readonly List<ServiceHost> hosts = new List<ServiceHost>(); // kept alive while running

        public static int Main(string[] args)
        {
            string baseText = args.Length > 0 ? args[0] : "http://127.0.0.1:8731/";
            if (!baseText.EndsWith("/")) baseText += "/";
            Uri baseAddress;
            if (!Uri.TryCreate(baseText, UriKind.Absolute, out baseAddress)
                || baseAddress.Scheme != Uri.UriSchemeHttp || baseAddress.Host != "127.0.0.1")
            {
                Console.Error.WriteLine("usage: FSCPortal.exe [http://127.0.0.1:<port>/]  (only 127.0.0.1 is served)");
                return 2;
            }

            Directory.CreateDirectory(PortalService.UpdatesFolder);

            var binding = new BasicHttpBinding
            {
                MaxReceivedMessageSize = 64 * 1024 * 1024,
                MaxBufferSize = 64 * 1024 * 1024,
                // Exact: listen on 127.0.0.1 only (the default wildcard listens on every address).
                HostNameComparisonMode = HostNameComparisonMode.Exact,
            };
            binding.ReaderQuotas.MaxArrayLength = int.MaxValue;
            binding.ReaderQuotas.MaxStringContentLength = int.MaxValue;

            // One host per service, all sharing one instance (and so one store): under Mono a
            // ServiceHost with several endpoint addresses answers only on the first of them.
            var portal = new PortalService();
            var services = new[]
            {
                Tuple.Create(typeof(FSCLicenceServiceSoap), "FSCLicenceService.asmx"),
                Tuple.Create(typeof(FSCSupportServiceSoap), "FSCSupportService.asmx"),
                Tuple.Create(typeof(FSCAdminServiceSoap), "FSCAdminService.asmx"),
            };
            foreach (var service in services)
            {
                var host = new ServiceHost(portal, new Uri(baseAddress, service.Item2));
                host.AddServiceEndpoint(service.Item1, binding, "");
                // No help page: Mono would serve it on a wildcard listener, clashing with 127.0.0.1.
                var debug = host.Description.Behaviors.Find<ServiceDebugBehavior>();
                if (debug != null) { debug.HttpHelpPageEnabled = false; debug.HttpsHelpPageEnabled = false; }
                host.Open();
                hosts.Add(host);
            }

            Console.WriteLine("FSC portal stand-in listening on " + baseAddress);
            Console.Out.Flush();

            // Run until killed; works the same with or without a console on stdin.
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
