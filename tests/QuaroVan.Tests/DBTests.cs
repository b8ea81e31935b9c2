/*
 * Checks that DB.checkConnect returns true for a fresh database with only the schema, and false
 * once the data source names a missing file.
 */
using QuaroVan.DAL;
using Xunit;

namespace QuaroVan.Tests
{
    public class DBTests
    {
        [Fact]
        public void CheckConnectTellsWhetherTheDataSourceAnswers()
        {
            StandIn.Database("");
            Assert.True(new DB().checkConnect());

            StandIn.DataSource("/nonexistent/sollatia_votacoes.db");
            Assert.False(new DB().checkConnect());
        }
    }
}
