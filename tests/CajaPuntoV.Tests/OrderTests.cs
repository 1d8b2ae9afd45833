/*
 * Integration tests for the order pages, run over HTTP against the started site. OpenFreeTable
 * opens a table on a tables page and follows the redirect to the order page. Add posts a product
 * line to that page, and OpenAccount finds the open account again from a new Browser. The
 * connection checks count established TCP connections to the database port before and after
 * repeated failing posts, so a leak shows up as a higher count.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using Xunit;

namespace CajaPuntoV.Tests
{
    public class OrderTests
    {
        private const string Line1 = "<td>1</td><td>77</td><td>Taco de pastor</td><td>3</td><td>12.50</td><td>37.50</td>";
        private const string Line2 = "<td>2</td><td>77</td><td>Taco de suadero</td><td>2.5</td><td>13.00</td><td>32.50</td>";

        private static string NewAccount()
        {
            // Next's upper bound is exclusive, so the account is a decimal string from 100 to
            // 31999.
            return new Random().Next(100, 32000).ToString();
        }

        /// <summary>Opens the first free table on the tables page with the account typed in TextBox1.</summary>
        private static (Response Order, string Table) OpenFreeTable(Browser browser, string tables, string orderPage, string account)
        {
            var page = browser.Get(tables);
            // A free table's label is followed directly by its button, while an open one shows ",
            // cuenta" first, so this picks the first free table.
            var table = Browser.Find(page, "Mesa (\\d+) <input type=\"submit\" name=\"[^\"]*ListView1");
            // The space after the number keeps table 1 from matching table 12.
            var select = Browser.Find(page, "Mesa " + table + " <input type=\"submit\" name=\"([^\"]+)\"");
            // PostTo copies only hidden inputs, so the text box and the clicked submit button,
            // posted under its name with its caption, must be given here.
            var redirect = browser.Post(page, (Browser.Find(page, "name=\"([^\"]*TextBox1)\""), account), (select, "Abrir"));
            Assert.EndsWith(orderPage, redirect.Location);
            return (browser.Open(redirect.Location), table);
        }

        /// <summary>Picks the table with the open account on the tables page.</summary>
        private static Response OpenAccount(string tables, string table, string account)
        {
            // A new Browser has no cookies, so finding the lines proves the account is kept on the
            // server, not in this session.
            var browser = new Browser();
            var page = browser.Get(tables);
            var select = Browser.Find(page, "Mesa " + table + ", cuenta <span[^>]*>" + account + "</span>\\s*<input type=\"submit\" name=\"([^\"]+)\"");
            return browser.Open(browser.Post(page, (select, "Continuar")).Location);
        }

        /// <summary>Connections open to the SQL Server stand-in, at port 14330 (37FA) of Web.config.</summary>
        private static int OpenConnections()
        {
            // Skip(1) drops the header. Field 2 is the remote address as hex ip:port and field 3
            // the state, where 01 is established.
            return File.ReadLines("/proc/net/tcp").Skip(1).Select(line => line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
                .Count(fields => fields[2].EndsWith(":37FA") && fields[3] == "01");
        }

        /// <summary>Repeats a request that fails, once the first has filled the pool, and checks that no connection is left open.</summary>
        private static void AssertFailedRequestClosesItsConnections(Func<Response> failedRequest)
        {
            // The baseline is taken after the caller's first failing request has already opened
            // its pooled connections.
            var open = OpenConnections();
            // If each failure leaked one connection, the count would rise by three and the
            // assertion would fail.
            for (var i = 0; i < 3; i++)
            {
                failedRequest();
            }
            Assert.True(OpenConnections() <= open, "Connections left open by a failed request");
        }

        private static Response Add(Browser browser, Response order, string product, string quantity, string comanda = "77")
        {
            // The quantity box follows the product's name and price in the same row.
            var row = product + " [\\d.]+\\s*<input type=\"text\" size=\"4\" name=\"([^\"]+)\"";
            // Skips that row's text input to reach its submit button.
            var select = Browser.Find(order, product + " [\\d.]+\\s*<input[^>]*/>\\s*<input type=\"submit\" name=\"([^\"]+)\"");
            return browser.Post(order, ("TextBox1", comanda), (Browser.Find(order, row), quantity), (select, "Agregar"));
        }

        [Fact]
        public void WaiterAddsLinesToAFreeTableAndFindsThemUnderItsOpenAccount()
        {
            var browser = new Browser();
            var account = NewAccount();
            var (order, table) = OpenFreeTable(browser, "/Mesas", "/ComandaDMesero.aspx", account);
            Assert.Contains("Mesa " + table + ", cuenta " + account, order.Html);

            // The second line uses a fractional quantity, 2.5, to check that decimals are kept.
            order = Add(browser, order, "Taco de pastor", "3");
            order = Add(browser, order, "Taco de suadero", "2.5");
            Assert.Contains(Line1, order.Html);
            Assert.Contains(Line2, order.Html);

            var reopened = OpenAccount("/Mesas", table, account);
            Assert.EndsWith("/ComandaDMesero.aspx", reopened.Url);
            Assert.Contains(Line1, reopened.Html);
            Assert.Contains(Line2, reopened.Html);
            // After the account is opened, the table must no longer be offered as a free one.
            Assert.DoesNotMatch("Mesa " + table + " <input", new Browser().Get("/Mesas").Html);
        }

        [Fact]
        public void EmptyQuantityAddsNoLine()
        {
            var browser = new Browser();
            var (order, _) = OpenFreeTable(browser, "/Mesas", "/ComandaDMesero.aspx", NewAccount());

            // The empty quantity makes the post fail with a server error.
            Assert.Equal(HttpStatusCode.InternalServerError, Add(browser, order, "Taco de pollo", "").Status);
            // The same browser's session shows the order page still holds no line.
            Assert.Contains("Sin productos.", browser.Get("/ComandaDMesero.aspx").Html);
        }

        [Theory]
        [InlineData("/Mesas", "/ComandaDMesero.aspx")]
        [InlineData("/MesasCajero", "/ComandaDCajero.aspx")]
        public void AnAddThatFailsAfterOpeningClosesItsConnections(string tables, string orderPage)
        {
            // Runs once for the waiter's pages and once for the cashier's.
            var browser = new Browser();
            var (order, _) = OpenFreeTable(browser, tables, orderPage, NewAccount());

            // A blank comanda fails the insert, once both connections are open.
            Assert.Equal(HttpStatusCode.InternalServerError, Add(browser, order, "Taco de pollo", "1", "").Status);
            AssertFailedRequestClosesItsConnections(() => Add(browser, order, "Taco de pollo", "1", ""));
        }

        [Theory]
        [InlineData("/ComandaDMesero.aspx")]
        [InlineData("/ComandaDCajero.aspx")]
        public void PrefixSearchListsOnlyMatchesAndPagingKeepsTheSearch(string orderPage)
        {
            var browser = new Browser();
            var page = browser.Get(orderPage);

            var found = browser.Post(page, ("__EVENTTARGET", "TodosP"), ("TextBox3", "Taco"));
            Assert.Equal(5, System.Text.RegularExpressions.Regex.Matches(found.Html, "Taco de \\w+ [\\d.]+").Count);
            Assert.DoesNotContain("Quesadilla", found.Html);

            // TextBox3 is not a hidden input, so the prefix must be sent again for the next page
            // to stay filtered.
            var next = browser.Post(found, ("TextBox3", "Taco"), ("DataPager1$ctl00$ctl01", "Next"));
            Assert.Contains("Taco de lengua 18.00", next.Html);
            Assert.DoesNotContain("Quesadilla", next.Html);

            // The NombreAlfa event lists every product again, Quesadilla included.
            Assert.Contains("Quesadilla 25.00", browser.Post(next, ("__EVENTTARGET", "NombreAlfa")).Html);
        }

        [Fact]
        public void CashierAddsALineFindsTheOpenAccountAndClosesTheNote()
        {
            var browser = new Browser();
            var account = NewAccount();
            var (order, table) = OpenFreeTable(browser, "/MesasCajero", "/ComandaDCajero.aspx", account);
            order = Add(browser, order, "Taco de pastor", "3");
            Assert.Contains(Line1, order.Html);

            var reopened = OpenAccount("/MesasCajero", table, account);
            Assert.EndsWith("/ComandaDCajero.aspx", reopened.Url);
            Assert.Contains(Line1, reopened.Html);

            // Button4 posts the page to CierreNota (PostBackUrl), as the browser's script does.
            Assert.Contains("CierreNota.aspx", Browser.Find(reopened, "name=\"Button4\"[^>]*onclick=\"([^\"]+)\""));
            // PostTo sends the reopened page's fields to CierreNota.aspx rather than back to the
            // page's own URL.
            var note = browser.PostTo("/CierreNota.aspx", reopened, ("Button4", "Cerrar nota"));
            Assert.Equal(HttpStatusCode.OK, note.Status);
            Assert.Contains("<h2>Cierre de nota</h2>", note.Html);
        }

        [Fact]
        public void ComandaMeseroListsTheProductsAndClosesItsConnections()
        {
            var browser = new Browser();
            var page = browser.Get("/ComandaMesero");

            Assert.Contains("Taco de pastor 12.50", page.Html);
            Assert.Contains("Cafe de olla 15.00", page.Html);

            // Its insert fails on OrdenProducto's nine columns, after both connections are open.
            var select = Browser.Find(page, "Taco de pastor 12.50\\s*<input type=\"submit\" name=\"([^\"]+)\"");
            var fields = new[] { ("ctl00$MainContent$TextBox1", "1"), ("ctl00$MainContent$TextBox2", "2"), (select, "Agregar") };
            // This first failing post fills the pool before the baseline count.
            browser.Post(page, fields);
            AssertFailedRequestClosesItsConnections(() => browser.Post(page, fields));
        }
    }
}
