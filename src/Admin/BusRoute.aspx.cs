/*
 * Maintains bus routes and their fees in tblBusRoute through a form and the gvDepartments grid,
 * which shows only rows with IsActive=1. Save inserts an active route. Edit copies a row's labels
 * into the form and its id into hidBusRouteID, which Update then uses as the key. Delete marks the
 * row inactive instead of removing it. Each write opens its own connection, rebinds the grid with
 * FillGrid and, except Delete, returns the form to add mode with ClearControls; errors are shown
 * in lblMessage rather than thrown.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace MiriTra.Admin
{
    public partial class BusRoute : System.Web.UI.Page
    {
        string CS = System.Configuration.ConfigurationManager.ConnectionStrings["VALMEMEXConnectionStr"].ConnectionString;
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // Runs on every request, so the route name box gets the cursor after each postback
                // too.
                txtbusroute.Focus();
                if (!IsPostBack)
                {
                    // Loading only on the first request lets ViewState keep the grid across
                    // postbacks, including the labels that Edit and Delete read.
                    FillGrid();
                }
            }
            catch
            {
            }
        }
        private void FillGrid()
        {
            using (SqlConnection Con = new SqlConnection(CS))
            {
                try
                {
                    SqlCommand Cmd = new SqlCommand();
                    Cmd.CommandText = "Select BusRouteID,BusRouteName,BusRouteFee from tblBusRoute where IsActive=1";
                    Cmd.Connection = Con;
                    SqlDataAdapter da = new SqlDataAdapter(Cmd);
                    DataSet ds = new DataSet();
                    da.Fill(ds);
                    // Binding a DataSet uses its first table, which holds this query's single
                    // result.
                    gvDepartments.DataSource = ds;
                    gvDepartments.DataBind();
                }
                catch (Exception ex)
                {
                    lblMessage.Text = ex.Message;
                }
            }
        }
        /// <summary>
        /// Puts the form back in add mode: empty fields, Save shown and Update hidden.
        /// </summary>
        private void ClearControls()
        {
            try
            {
                txtbusroute.Text = "";
                txtbusfee.Text = "";
                btnSave.Visible = true;
                btnUpdate.Visible = false;
            }
            catch
            {
                throw;
            }
        }

        protected void btnSave_Click(object sender, EventArgs e)
        {
            using (SqlConnection myConnection = new SqlConnection(CS))
            {
                try
                {
                    SqlCommand comm = new SqlCommand();
                    // The fee is passed as text; SQL Server converts it to the column's type and
                    // throws on text it cannot convert.
                    comm.CommandText = "insert into tblBusRoute (BusRouteName,BusRouteFee,IsActive) values (@BusRouteName,@BusRouteFee,1)";
                    comm.Parameters.AddWithValue("@BusRouteName", txtbusroute.Text);
                    comm.Parameters.AddWithValue("@BusRouteFee", txtbusfee.Text);
                    comm.Connection = myConnection;
                    myConnection.Open();
                    comm.ExecuteNonQuery();
                    myConnection.Close();
                    FillGrid();
                    ClearControls();
                    lblMessage.Text = "Saved Successfully.";
                }
                catch (Exception ex)
                {
                    lblMessage.Text = ex.Message;
                    // Returning skips the redirect below, so the error text stays on the page.
                    return;
                }
                finally
                {
                    if (myConnection.State == ConnectionState.Open)
                        myConnection.Close();
                }
            }
            // A fresh GET stops a browser refresh from reposting the insert; false ends the
            // request without aborting the thread.
            Response.Redirect(Request.Url.ToString(), false);
        }

        protected void btnClear_Click(object sender, EventArgs e)
        {
            try
            {
                ClearControls();
            }
            catch
            {
            }
        }

        /// <summary>
        /// The button's NamingContainer is its grid row, whose labels fill the form; any exception
        /// is swallowed.
        /// </summary>
        protected void btnEdit_Click(object sender, EventArgs e)
        {
            try
            {
                ClearControls();
                Button btn = (sender as Button);
                GridViewRow gvr = (GridViewRow)btn.NamingContainer;
                // The id goes into a hidden input so btnUpdate_Click knows which row to change on
                // the next postback.
                hidBusRouteID.Value = (gvr.FindControl("lblBusRouteID") as Label).Text;
                txtbusroute.Text = (gvr.FindControl("lblBusroute") as Label).Text;
                txtbusfee.Text = (gvr.FindControl("lblBusFee") as Label).Text;
                btnSave.Visible = false;
                btnUpdate.Visible = true;
            }
            catch
            {
            }
        }

        protected void btnUpdate_Click(object sender, EventArgs e)
        {
            using (SqlConnection myConnection = new SqlConnection(CS))
            {
                try
                {
                    SqlCommand comm = new SqlCommand();
                    // Keyed on hidBusRouteID, set by btnEdit_Click; if no row matches, the update
                    // changes nothing.
                    comm.CommandText = "update tblBusRoute set BusRouteName=@BusRouteName,BusRouteFee=@BusRouteFee where BusRouteID=@BusRouteID";
                    comm.Parameters.AddWithValue("@BusRouteName", txtbusroute.Text);
                    comm.Parameters.AddWithValue("@BusRouteFee", txtbusfee.Text);
                    comm.Parameters.AddWithValue("@BusRouteID", hidBusRouteID.Value);
                    comm.Connection = myConnection;
                    myConnection.Open();
                    comm.ExecuteNonQuery();
                    myConnection.Close();
                    FillGrid();
                    ClearControls();
                    lblMessage.Text = "Updated Successfully.";
                }
                catch (Exception ex)
                {
                    lblMessage.Text = ex.Message;
                }
                finally
                {
                    if (myConnection.State == ConnectionState.Open)
                        myConnection.Close();
                }
            }
        }
        protected void btnDelete_Click(object sender, EventArgs e)
        {
            using (SqlConnection myConnection = new SqlConnection(CS))
            {
                try
                {
                    // Clearing first ends any edit in progress, so Update is hidden for a route
                    // that is being deactivated.
                    ClearControls();
                    Button btn = (sender as Button);
                    GridViewRow gvr = (GridViewRow)btn.NamingContainer;
                    SqlCommand comm = new SqlCommand();
                    // Soft delete: the row stays in tblBusRoute, and FillGrid's IsActive filter
                    // hides it.
                    comm.CommandText = "update tblBusRoute set IsActive=0 where BusRouteID=@BusRouteID";
                    // The id is read from the clicked row's label, not from hidBusRouteID.
                    comm.Parameters.AddWithValue("@BusRouteID", (gvr.FindControl("lblBusRouteID") as Label).Text);
                    comm.Connection = myConnection;
                    myConnection.Open();
                    comm.ExecuteNonQuery();
                    myConnection.Close();
                    FillGrid();
                    lblMessage.Text = "Deleted Successfully.";
                }
                catch (Exception ex)
                {
                    lblMessage.Text = ex.Message;
                }
                finally
                {
                    if (myConnection.State == ConnectionState.Open)
                        myConnection.Close();
                }
            }
        }
    }
}
