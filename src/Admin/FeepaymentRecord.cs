/*
 * Lists every fee payment with its student and class names in a grid and writes column totals into
 * the grid footer. The first request binds all rows. The two search buttons re-query with a
 * student-name or class-name prefix filter and rebind, which replaces whatever the grid showed.
 * Each binding path runs the same three-table join, fills a DataTable, binds it, sums the amount
 * columns in memory and writes the sums into fixed footer cells, so the totals cover exactly the
 * rows returned. All paths open their own connection from CS.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Configuration;
using System.Data;

namespace MiriTra.Admin
{
    public class FeepaymentRecord : System.Web.UI.Page
    {
        /// <summary>
        /// Prefix for the student-name search. Blank or whitespace-only text adds no filter.
        /// </summary>
        protected TextBox txtnamesearch;
        protected Button btnsearchname;
        /// <summary>
        /// Prefix for the class-name search, applied only when btnsearchclass is clicked.
        /// </summary>
        protected TextBox txtclasssearch;
        protected Button btnsearchclass;
        /// <summary>
        /// Every search path binds this grid and writes totals into its footer, so its column order
        /// must match the cell indexes used below.
        /// </summary>
        protected GridView gvFeepayments;

        /// <summary>
        /// Read when the page object is constructed. A missing VALMEMEXConnectionStr entry throws
        /// before Page_Load.
        /// </summary>
        String CS = System.Configuration.ConfigurationManager.ConnectionStrings["VALMEMEXConnectionStr"].ConnectionString;
        
        protected void Page_Load(object sender, EventArgs e)
        {

            // Only the first request binds here. Postbacks keep the grid from view state, so a
            // search click does not first re-query the full list.
            if (!Page.IsPostBack)
            {
                this.BindGrid();
            }
        }

        private void BindGrid()
        {
            // Inner joins drop any payment whose StudentID or ClassID has no match in tblStudent
            // or tblClass, so such payments appear neither in the grid nor in the totals.
            string query = "Select tblfeepayment.FPId,tblStudent.studentid,tblStudent.studentname,tblClass.classid,tblClass.ClassName,tblfeepayment.totalfee,tblfeepayment.firstinst,tblfeepayment.date1,tblfeepayment.secondinst,tblfeepayment.date2,tblfeepayment.thirdinst,tblfeepayment.date3,tblfeepayment.fourthinst,tblfeepayment.date4,tblfeepayment.totalreceived,tblfeepayment.totalbalance,tblfeepayment.feestatus from tblFeePayment INNER JOIN tblStudent ON tblfeepayment.StudentID=tblStudent.StudentID INNER JOIN tblClass ON tblFeePayment.ClassID=tblClass.ClassID";
            using (SqlConnection con = new SqlConnection(CS))
            {
                using (SqlCommand cmd = new SqlCommand(query))
                {
                    using (SqlDataAdapter sda = new SqlDataAdapter())
                    {
                        cmd.Connection = con;
                        sda.SelectCommand = cmd;
                        using (DataTable dt = new DataTable())
                        {
                            sda.Fill(dt);
                            // DataBind must run before the footer text is set, because binding
                            // rebuilds the footer row and would discard any text written earlier.
                            gvFeepayments.DataSource = dt;
                            gvFeepayments.DataBind();

                            // Field<decimal> throws on a DBNull value, so a single null amount in
                            // any row stops the whole bind. With no rows the grid creates no footer,
                            // so no totals are written.
                            decimal totalamount = dt.AsEnumerable().Sum(row => row.Field<decimal>("totalfee"));
                            decimal Firstinstallment = dt.AsEnumerable().Sum(row => row.Field<decimal>("firstinst"));
                            decimal Secondinstallment = dt.AsEnumerable().Sum(row => row.Field<decimal>("secondinst"));
                            decimal Thirdinstallment = dt.AsEnumerable().Sum(row => row.Field<decimal>("thirdinst"));
                            decimal Fourthinstallment = dt.AsEnumerable().Sum(row => row.Field<decimal>("fourthinst"));
                            decimal Receivedamount = dt.AsEnumerable().Sum(row => row.Field<decimal>("totalreceived"));
                            decimal totalbalance = dt.AsEnumerable().Sum(row => row.Field<decimal>("totalbalance"));


                            if (gvFeepayments.FooterRow == null) return;
                            // Footer indexes are grid column positions, not SELECT list positions.
                            // totalfee goes to cell 7, and the four installments go to cells 8,
                            // 10, 12 and 14, so each installment's date column between them stays
                            // blank. Received and balance go to 16 and 17. A grid with fewer than
                            // 18 cells throws here.
                            gvFeepayments.FooterRow.Cells[2].Text = "Total";
                            gvFeepayments.FooterRow.Cells[2].HorizontalAlign = HorizontalAlign.Right;
                            // decimal.ToString keeps the scale and uses the current culture, so
                            // rows of 5000.00 and 3000.00 show 8000.00.
                            gvFeepayments.FooterRow.Cells[7].Text = totalamount.ToString();
                            gvFeepayments.FooterRow.Cells[8].Text = Firstinstallment.ToString();
                            gvFeepayments.FooterRow.Cells[10].Text = Secondinstallment.ToString();
                            gvFeepayments.FooterRow.Cells[12].Text = Thirdinstallment.ToString();
                            gvFeepayments.FooterRow.Cells[14].Text = Fourthinstallment.ToString();
                            gvFeepayments.FooterRow.Cells[16].Text = Receivedamount.ToString();
                            gvFeepayments.FooterRow.Cells[17].Text = totalbalance.ToString();
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Binds the same join through a DataSet, whose first table the grid uses. Any exception,
        /// including a failed connection, is caught and ignored, so the grid keeps its previous
        /// content and no footer totals are written.
        /// </summary>
        private void BindGridView()
        {
            using (SqlConnection con = new SqlConnection(CS))
            {
                try
                {
                    SqlCommand cmd = new SqlCommand();
                    cmd.CommandText = "Select tblfeepayment.FPId,tblStudent.studentid,tblStudent.studentname,tblClass.classid,tblClass.ClassName,tblfeepayment.totalfee,tblfeepayment.firstinst,tblfeepayment.date1,tblfeepayment.secondinst,tblfeepayment.date2,tblfeepayment.thirdinst,tblfeepayment.date3,tblfeepayment.fourthinst,tblfeepayment.date4,tblfeepayment.totalreceived,tblfeepayment.totalbalance,tblfeepayment.feestatus from tblFeePayment INNER JOIN tblStudent ON tblfeepayment.StudentID=tblStudent.StudentID INNER JOIN tblClass ON tblFeePayment.ClassID=tblClass.ClassID";

                    cmd.Connection = con;

                    SqlDataAdapter adp = new SqlDataAdapter(cmd);

                    DataSet ds = new DataSet();
                    adp.Fill(ds);
                    gvFeepayments.DataSource = ds;
                    gvFeepayments.DataBind();
                }
                catch
                {
                }

            }
        }

        protected void OnRowDataBound(object sender, GridViewRowEventArgs e)
        {

        }

        protected void OnPaging(object sender,GridViewPageEventArgs e)
        {

        }

        protected void gvFeepayments_RowCommand(object sender, GridViewCommandEventArgs e)
        {

        }

        protected void gvFeepayments_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {

        }

        /// <summary>
        /// Filters by the start of the student name and recomputes the footer totals for the
        /// matching rows only.
        /// </summary>
        private void SearchStudentname()
        {
            using (SqlConnection con = new SqlConnection(CS))
            {
                using (SqlCommand cmd = new SqlCommand())
                {
                    // Select query
                    string query = "Select tblfeepayment.FPId,tblStudent.studentid,tblStudent.studentname,tblClass.classid,tblClass.ClassName,tblfeepayment.totalfee,tblfeepayment.firstinst,tblfeepayment.date1,tblfeepayment.secondinst,tblfeepayment.date2,tblfeepayment.thirdinst,tblfeepayment.date3,tblfeepayment.fourthinst,tblfeepayment.date4,tblfeepayment.totalreceived,tblfeepayment.totalbalance,tblfeepayment.feestatus from tblFeePayment INNER JOIN tblStudent ON tblfeepayment.StudentID=tblStudent.StudentID INNER JOIN tblClass ON tblFeePayment.ClassID=tblClass.ClassID";
                    // set search condition

                    if(!string.IsNullOrEmpty(txtnamesearch.Text.Trim()))
                    {
                        // The text is passed as a parameter and '%' is appended inside SQL, so
                        // "Sa" matches "Sam" and "Sara" but not "Isa". A % or _ typed by the user
                        // still acts as a LIKE wildcard, and case sensitivity follows the column's
                        // collation.
                        query += " WHERE tblStudent.studentname LIKE @studentname + '%'";
                        // AddWithValue infers an nvarchar parameter from the trimmed string.
                        cmd.Parameters.AddWithValue("@studentname", txtnamesearch.Text.Trim());
                    }
                    cmd.CommandText = query;
                    cmd.Connection = con;
                    using (SqlDataAdapter adp = new SqlDataAdapter(cmd))
                    {
                        DataTable myDT = new DataTable();

                        adp.Fill(myDT);
                        gvFeepayments.DataSource = myDT;
                        gvFeepayments.DataBind();
                       
                        decimal totalamount = myDT.AsEnumerable().Sum(row => row.Field<decimal>("totalfee"));
                        decimal Firstinstallment = myDT.AsEnumerable().Sum(row => row.Field<decimal>("firstinst"));
                        decimal Secondinstallment = myDT.AsEnumerable().Sum(row => row.Field<decimal>("secondinst"));
                        decimal Thirdinstallment = myDT.AsEnumerable().Sum(row => row.Field<decimal>("thirdinst"));
                        decimal Fourthinstallment = myDT.AsEnumerable().Sum(row => row.Field<decimal>("fourthinst"));
                        decimal Receivedamount = myDT.AsEnumerable().Sum(row => row.Field<decimal>("totalreceived"));
                        decimal totalbalance = myDT.AsEnumerable().Sum(row => row.Field<decimal>("totalbalance"));


                        // Returning here leaves the filtered rows bound but without totals.
                        if (gvFeepayments.FooterRow == null) return;
                        gvFeepayments.FooterRow.Cells[2].Text = "Total";
                        gvFeepayments.FooterRow.Cells[2].HorizontalAlign = HorizontalAlign.Right;
                        gvFeepayments.FooterRow.Cells[7].Text = totalamount.ToString();

                        gvFeepayments.FooterRow.Cells[8].Text = Firstinstallment.ToString();
                        gvFeepayments.FooterRow.Cells[10].Text = Secondinstallment.ToString();
                        gvFeepayments.FooterRow.Cells[12].Text = Thirdinstallment.ToString();
                        gvFeepayments.FooterRow.Cells[14].Text = Fourthinstallment.ToString();
                        gvFeepayments.FooterRow.Cells[16].Text = Receivedamount.ToString();
                        gvFeepayments.FooterRow.Cells[17].Text = totalbalance.ToString();
                    }
                }

            }
        }

        /// <summary>
        /// The name search goes through SearchStudentname, while the class search below repeats the
        /// same steps inline.
        /// </summary>
        protected void btnsearchname_Click(object sender, EventArgs e)
        {
            SearchStudentname();
        }

        /// <summary>
        /// Filters by the start of ClassName. Filling both boxes does not combine the filters,
        /// because each click builds its query from its own box only.
        /// </summary>
        protected void btnsearchclass_Click(object sender, EventArgs e)
        {

            using (SqlConnection con = new SqlConnection(CS))
            {
                using (SqlCommand cmd = new SqlCommand())
                {
                    // Select query
                    string query = "Select tblfeepayment.FPId,tblStudent.studentid,tblStudent.studentname,tblClass.classid,tblClass.ClassName,tblfeepayment.totalfee,tblfeepayment.firstinst,tblfeepayment.date1,tblfeepayment.secondinst,tblfeepayment.date2,tblfeepayment.thirdinst,tblfeepayment.date3,tblfeepayment.fourthinst,tblfeepayment.date4,tblfeepayment.totalreceived,tblfeepayment.totalbalance,tblfeepayment.feestatus from tblFeePayment INNER JOIN tblStudent ON tblfeepayment.StudentID=tblStudent.StudentID INNER JOIN tblClass ON tblFeePayment.ClassID=tblClass.ClassID";
                    // set search condition

                    if (!string.IsNullOrEmpty(txtclasssearch.Text.Trim()))
                    {
                        // Blank or whitespace class text adds no WHERE clause, so the click
                        // reloads every payment and totals all of them.
                        query += " WHERE tblClass.ClassName LIKE @ClassName + '%'";
                        cmd.Parameters.AddWithValue("@ClassName", txtclasssearch.Text.Trim());
                    }
                    cmd.CommandText = query;
                    cmd.Connection = con;
                    using(SqlDataAdapter adp=new SqlDataAdapter(cmd))
                    {
                        DataTable dt = new DataTable();
                        adp.Fill(dt);
                        gvFeepayments.DataSource = dt;
                        gvFeepayments.DataBind();
                        decimal totalamount = dt.AsEnumerable().Sum(row => row.Field<decimal>("totalfee"));
                        decimal Firstinstallment = dt.AsEnumerable().Sum(row => row.Field<decimal>("firstinst"));
                        decimal Secondinstallment = dt.AsEnumerable().Sum(row => row.Field<decimal>("secondinst"));
                        decimal Thirdinstallment = dt.AsEnumerable().Sum(row => row.Field<decimal>("thirdinst"));
                        decimal Fourthinstallment = dt.AsEnumerable().Sum(row => row.Field<decimal>("fourthinst"));
                        decimal Receivedamount = dt.AsEnumerable().Sum(row => row.Field<decimal>("totalreceived"));
                        decimal totalbalance = dt.AsEnumerable().Sum(row => row.Field<decimal>("totalbalance"));


                        if (gvFeepayments.FooterRow == null) return;
                        gvFeepayments.FooterRow.Cells[2].Text = "Total";
                        gvFeepayments.FooterRow.Cells[2].HorizontalAlign = HorizontalAlign.Right;
                        gvFeepayments.FooterRow.Cells[7].Text = totalamount.ToString();

                        gvFeepayments.FooterRow.Cells[8].Text = Firstinstallment.ToString();
                        gvFeepayments.FooterRow.Cells[10].Text = Secondinstallment.ToString();
                        gvFeepayments.FooterRow.Cells[12].Text = Thirdinstallment.ToString();
                        gvFeepayments.FooterRow.Cells[14].Text = Fourthinstallment.ToString();
                        gvFeepayments.FooterRow.Cells[16].Text = Receivedamount.ToString();
                        gvFeepayments.FooterRow.Cells[17].Text = totalbalance.ToString();
                    }
                }
            }

        }
    }
} 
