using System;
using System.Configuration;
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Declared here for frameworks that lack it; the compiler recognises the attribute by its full
    /// name.
    /// </summary>
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}

namespace TORVORIX.Tests
{
    /// <summary>
    /// The test host runs the tests in an application domain of its own, which Mono gives no entry assembly;
    /// the program's log and error files are kept beside the entry assembly, so the tests become it.
    /// </summary>
    internal static class TestHost
    {
        /// <summary>
        /// An empty entry point, so ExecuteAssembly has something to run.
        /// </summary>
        private static void Main()
        {
        }

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Start()
        {
            // Runs when the module loads, and only when no entry assembly exists yet, making this
            // assembly the entry one.
            if (Assembly.GetEntryAssembly() == null)
                AppDomain.CurrentDomain.ExecuteAssembly(typeof(TestHost).Assembly.Location);
        }
    }

    /// <summary>
    /// Every database test class shares one fixture, and with parallelisation off they run one
    /// after another.
    /// </summary>
    [CollectionDefinition("Database")]
    public class DatabaseCollection : ICollectionFixture<DatabaseFixture>
    {
    }

    /// <summary>
    /// TORVORIXData on the SQL Server stand-in, created from the shipped scripts by the program's own
    /// connection setup when the server does not have it yet (.ci/run starts the stand-in empty).
    /// </summary>
    public class DatabaseFixture
    {
        public DatabaseFixture()
        {
            // Connect returns an empty string on success.
            Assert.Equal(string.Empty, DatabaseConnectionForm.Connect(Server, "TORVORIXData", "sa", "torvorix"));
        }

        public static string Server
        {
            // The environment variable wins over the app.config setting.
            get { return Environment.GetEnvironmentVariable("TORVORIX_SQLSERVER") ?? ConfigurationManager.AppSettings["SqlServer"]; }
        }
    }
}
