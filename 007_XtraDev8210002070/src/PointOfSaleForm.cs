using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using TORVORIX.Common;
using TORVORIX.Business;
using static TORVORIX.Common.DataObjects;

public sealed partial class PointOfSaleForm : System.Windows.Forms.Form
{
	//Product related variables
	//Objects
	private TORVORIX.Common.Order currentOrder;
	private TORVORIX.Common.Product currentProduct;
	private TORVORIX.Common.Customer currentCustomer;
	//Modules
	private TORVORIX.Business.DatabaseManager databaseManager = new DatabaseManager();
	private TORVORIX.Business.CompanyManager companyManager = new CompanyManager();
	private TORVORIX.Business.CustomerManager customerManager = new CustomerManager();
	private TORVORIX.Business.ProductManager productManager = new ProductManager();
	private TORVORIX.Business.EmployeeManager securityManager = new EmployeeManager();
	private TORVORIX.Business.OrderManager orderManager = new OrderManager();
	private TORVORIX.Business.ReceiptManager rm = new TORVORIX.Business.ReceiptManager();

	// Private attributes
	public bool ExitRequested;
	private bool foundItem = false;
	private TORVORIX.Common.Employee authenticatedEmployee = TORVORIX.Common.Utility.AuthenticatedEmployee; //The currently logged in employee
	private TORVORIX.Reports.WaitScreen WaitScreen = new TORVORIX.Reports.WaitScreen();

	public PointOfSaleForm()
	{
		InitializeComponent();
	}

	#region Event Handlers

	private void PointOfSaleForm_Load(object sender, System.EventArgs e)
	{
		/* Verify if the license file exists; if the user has already registered
		 * the software the registration option is hidden
		 */
		if (System.IO.File.Exists(TORVORIX.Common.Utility.LicenseFile))
		{
			menuHelpRegister.Visible = false;
		}

		/* Initalize the main sales screen
		 */
		if (!ClearAmounts())
		{
			MessageBox.Show("Ha ocurrido un error al tratar de iniciar la pantalla de ventas");
		}

		/* Fill the auto complete source with the values that
		 * the user has typed in previous sessions
		 */
		string autoCompletePath = TORVORIX.Common.Utility.AppFolderPath + "AutoComplete.dat";
		if (File.Exists(autoCompletePath))
		{
			StreamReader sr = new StreamReader(autoCompletePath);

			while (!sr.EndOfStream)
			{
				skuUPCNumberTextBox.AutoCompleteCustomSource.Add(sr.ReadLine());
			}

			sr.Close();

			sr.Dispose();
		}

		/* Restore the size and the position of the window of the last session,
		 * or maximize it when there is none
		 */
		string positionPath = TORVORIX.Common.Utility.AppFolderPath + "Position.dat";
		if (File.Exists(positionPath))
		{
			string[] position = File.ReadAllLines(positionPath);
			// Location was saved as Point.ToString(), e.g. "{X=120,Y=45}". Trimming the braces and
			// splitting on the comma gives "X=120" and "Y=45", and Substring(2) drops the
			// "X="/"Y=" prefix, leaving 120 and 45. The lines must stay in the order width,
			// height, location, as written on close.
			string[] location = position[2].Trim('{', '}').Split(',');
			this.StartPosition = FormStartPosition.Manual;
			this.Size = new System.Drawing.Size(int.Parse(position[0]), int.Parse(position[1]));
			this.Location = new System.Drawing.Point(int.Parse(location[0].Substring(2)), int.Parse(location[1].Substring(2)));
		}
		else
			this.WindowState = FormWindowState.Maximized;

		// Temp is deleted with its contents on every start.
		if (Directory.Exists(TORVORIX.Common.Utility.AppFolderPath + "Temp\\"))
			Directory.Delete(TORVORIX.Common.Utility.AppFolderPath + "Temp\\", true);

		//Change the title to reflect the current version
		this.Text = StringLookup.GetString(214329490)
			+ TORVORIX.Common.Utility.GetVersionInformation()
			+ " " + TORVORIX.Common.Settings.Name;

		this.Activate();
		skuUPCNumberTextBox.Select();
	}

	private void PointOfSaleForm_Activated(object sender, System.EventArgs e)
	{
		// Reload the auto complete entries when they have been changed elsewhere
		if (TORVORIX.Common.Utility.UpdateAutocompleteEntries)
		{
			skuUPCNumberTextBox.AutoCompleteCustomSource.Clear();

			string autoCompletePath = TORVORIX.Common.Utility.AppFolderPath + "AutoComplete.dat";
			if (File.Exists(autoCompletePath))
			{
				StreamReader sr = new StreamReader(autoCompletePath);

				while (!sr.EndOfStream)
				{
					skuUPCNumberTextBox.AutoCompleteCustomSource.Add(sr.ReadLine());
				}

				sr.Close();

				sr.Dispose();
			}

			TORVORIX.Common.Utility.UpdateAutocompleteEntries = false;
		}
	}

	private void menuFileExitItem_Click(object sender, System.EventArgs e)
	{
		this.Close();
	}

	private void PointOfSaleForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
	{
		// Save the auto complete entries for the next session
		StreamWriter autoCompleteStreamWriter =
			new StreamWriter(TORVORIX.Common.Utility.AppFolderPath + "AutoComplete.dat", false);

		// The whole list is written one entry per line, overwriting the file, and Load reads it
		// back line by line.
		string[] autoCompleteEntries = new string[skuUPCNumberTextBox.AutoCompleteCustomSource.Count];
		skuUPCNumberTextBox.AutoCompleteCustomSource.CopyTo(autoCompleteEntries, 0);

		foreach (string entry in autoCompleteEntries)
		{
			autoCompleteStreamWriter.Write(entry + Environment.NewLine);
		}

		autoCompleteStreamWriter.Flush();
		autoCompleteStreamWriter.Close();

		/* Remember the size and the position of the window unless it is maximized
		 */
		try
		{
			// Errors while saving the window position are swallowed, so a failure here does not
			// stop the form from closing.
			if (this.WindowState != FormWindowState.Maximized)
			{
				StreamWriter positionStreamWriter =
					new StreamWriter(TORVORIX.Common.Utility.AppFolderPath + "Position.dat", false);

				positionStreamWriter.WriteLine(this.Width.ToString());
				positionStreamWriter.WriteLine(this.Height.ToString());
				// Writes the Point's ToString form, which Load parses back from the third line;
				// changing this format breaks that parse on the next start.
				positionStreamWriter.WriteLine(this.Location);
				positionStreamWriter.Flush();
				positionStreamWriter.Close();
				positionStreamWriter.Dispose();
			}
			else
			{
				// Get rid of the file because we want to maximize the window when the app opens
				if (System.IO.File.Exists(TORVORIX.Common.Utility.AppFolderPath + "Position.dat"))
					System.IO.File.Delete(TORVORIX.Common.Utility.AppFolderPath + "Position.dat");
			}
		}
		catch (Exception)
		{
		}
	}

	private void listView1_Resize(object sender, System.EventArgs e)
	{
		// Readjust the columns
		listView1.Columns[0].Width = (int)(listView1.Width * 0.15);
		// The fractions add up to 97%: a width of 1000 gives 150, 580, 80, 80 and 80.
		listView1.Columns[1].Width = (int)(listView1.Width * 0.58);
		listView1.Columns[2].Width = (int)(listView1.Width * 0.08);
		listView1.Columns[3].Width = (int)(listView1.Width * 0.08);
		listView1.Columns[4].Width = (int)(listView1.Width * 0.08);
		listView1.Scrollable = true;
	}

	private void skuUPCNumberTextBox_TextChanged(object sender, System.EventArgs e)
	{
		//Fix parsing issues
		if (skuUPCNumberTextBox.Text.IndexOf(" - ") >= 0)
		{
			// Autocomplete entries are stored as "ProductId - Description", so picking one leaves
			// only the product id. Assigning Text raises TextChanged again, which then finds no "
			// - ".
			skuUPCNumberTextBox.Text = skuUPCNumberTextBox.Text.Substring(0, skuUPCNumberTextBox.Text.IndexOf(" - "));
		}

		//Allow the user to scan a barcode using a barcode scanner and automatically search the item in the database
		if (skuUPCNumberTextBox.Text.Length == 13)
		{
			addItemButton.PerformClick();
		}
	}

	private void AddItemButton_Click(object sender, System.EventArgs e)
	{
		try
		{
			// Only checks that the quantity parses; the value is parsed again wherever it is used.
			int.Parse(quantityTextBox.Text);
		}
		catch
		{
			MessageBox.Show(this, "Entrada de Cantidad Inválida. Por Favor entre un Número. Use 0 o Deje en Blanco \r\n para imprimir etiquetas de código de barra");
			return;
		}

		//Update the grid and the currentorder object and clear out controls
		foundItem = false;

		if (skuUPCNumberTextBox.Text.Length > 0)
		{
			//Get the product
			currentProduct = productManager.GetProduct(skuUPCNumberTextBox.Text);
			if (currentProduct == null)
			{
				MessageBox.Show("Producto no fue encontrado en la base de datos.");

				return;
			}

			//Make sure there is inventory for the item being added otherwise alert the operator
			if (currentProduct.QuantityOnHand < int.Parse(quantityTextBox.Text))
			{
				MessageBox.Show(this, "Hay menos artículos en el inventario que lo que se intenta vender. La transacción procederá pero por favor revise los niveles de inventario");
			}
			currentProduct.QuantityOrdered = int.Parse(quantityTextBox.Text);
			currentProduct.ExtendedPrice = (currentProduct.QuantityOrdered * currentProduct.Price);

			//Determine if the product is already in the grid if so just update the grid
			foreach (ListViewItem lvi in listView1.Items)
			{
				if (lvi.Text == skuUPCNumberTextBox.Text)
				{
					//Update grid but not the currentOrder object since that will be handled below
					lvi.SubItems[2].Text = (int.Parse(lvi.SubItems[2].Text) + int.Parse(quantityTextBox.Text)).ToString();
					lvi.SubItems[4].Text = string.Format("${0}", (int.Parse(lvi.SubItems[2].Text) * double.Parse(lvi.SubItems[3].Text.Replace("$", string.Empty))).ToString());
					foundItem = true;
				}
			}

			//If product is not in the grid add it to the grid
			if (!foundItem)
			{
				ListViewItem lvi = new ListViewItem();
				lvi.Text = currentProduct.ProductId;
				lvi.SubItems.Add(currentProduct.Description);
				lvi.SubItems.Add(System.Convert.ToString(currentProduct.QuantityOrdered));
				lvi.SubItems.Add(string.Format("${0}", currentProduct.Price));
				lvi.SubItems.Add(string.Format("${0}", currentProduct.Price * currentProduct.QuantityOrdered));
				listView1.Items.Add(lvi);
			}

			//Determine if product is already in the currentOrder object if so just update the currentOrder object
			bool found; //To determine if an item is already in the order
			// Each product appears once in both the grid and currentOrder.Items, at the same
			// position. A repeat scan raises the existing item's quantity instead of adding
			// currentProduct, which keeps voiding by index correct.
			if (currentOrder.Items.Count == 0)
			{
				currentOrder.Items.Add(currentProduct);
			}
			else
			{
				found = false;
				foreach (TORVORIX.Common.Product item in currentOrder.Items)
				{
					if (item.ProductId == skuUPCNumberTextBox.Text)
					{
						item.QuantityOrdered += int.Parse(quantityTextBox.Text);
						item.ExtendedPrice = item.QuantityOrdered * item.Price;
						found = true;
					}
				}
				if (!found)
				{
					currentOrder.Items.Add(currentProduct);
				}
			}

			// Add the string to the auto complete source if it is not present
			if (!skuUPCNumberTextBox.AutoCompleteCustomSource.Contains(currentProduct.ProductId + " - " + currentProduct.Description))
			{
				skuUPCNumberTextBox.AutoCompleteCustomSource.Add(currentProduct.ProductId
					+ " - " + currentProduct.Description);
			}

			// Update the amounts
			UpdateAmounts(ref currentOrder);
		}
		else
		{
			MessageBox.Show("Por favor entre el número de sku para añadir el producto");
			skuUPCNumberTextBox.SelectAll();
		}
	}

	private void voidItemButton_Click(object sender, System.EventArgs e)
	{
		if (listView1.SelectedItems.Count == 0)
		{
			MessageBox.Show("No hay artículo seleccionado");
			return;
		}

		//Remove the item from both the current order and the grid
		currentOrder.Items.RemoveAt(listView1.SelectedItems[0].Index);
		listView1.Items.RemoveAt(listView1.SelectedItems[0].Index);
		UpdateAmounts(ref currentOrder);
	}

	private void timeInButton_Click(object sender, System.EventArgs e)
	{
		this.menuReportTimeIn.PerformClick();
	}

	private void logoutButton_Click(object sender, System.EventArgs e)
	{
		if (MessageBox.Show("Si Cierra ésta Ventana Saldrá del Sistema; ¿Desea Continuar?",
			"Confirmar Salida: ", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
		{
			// Only this form's copy of the employee is cleared. ExitRequested is set before Close
			// so it is already true while the form closes.
			this.authenticatedEmployee = null;

			ExitRequested = true;
			this.Close();
		}
	}

	private void newProductButton_Click(object sender, System.EventArgs e)
	{
		ProductEditForm productEditForm = new ProductEditForm();
		productEditForm.ShowDialog();

		// Put the code of a newly created product in the sku box
		if (productEditForm.IsNewProduct)
		{
			// When the code is 13 characters long, TextChanged adds it to the sale straight away.
			skuUPCNumberTextBox.Text = productEditForm.ProductCode;
		}
	}

	private void discountTransactionButton_Click(object sender, System.EventArgs e)
	{
		// Open the discount form
		DiscountDialog frmDiscount = new DiscountDialog();
		frmDiscount.ShowDialog();

		// Verify if the user has entered a discount
		if (frmDiscount.DiscountFactor > 0)
		{
			currentOrder.Discount.Amount = frmDiscount.DiscountFactor;
			currentOrder.Discount.Type = frmDiscount.DiscountMode;

			// Update the amounts
			UpdateAmounts(ref currentOrder);
			// Percent discounts are applied by multiplying each item's Price inside UpdateAmounts,
			// so the type is cleared right after one pass. Left as "%", every later UpdateAmounts
			// call (adding or voiding an item) would shrink the prices again. A "$" discount is
			// kept and subtracted again on each recalculation.
			if (currentOrder.Discount.Type == "%")
				currentOrder.Discount.Type = string.Empty;
		}
	}

	private void clearTransactionButton_Click(object sender, System.EventArgs e)
	{
		if (MessageBox.Show("Finalizar Ésta Transacción; ¿Desea Continuar?", "Confirmar Cierre de Transacción: ", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
		{
			ClearAmounts();
		}
	}

	private void TransactionPaymentButton_Click(object sender, System.EventArgs e)
	{
		// A trial copy takes no payment once its trial sales are used up
		if (!TORVORIX.Common.Utility.ProgramIsRegistered && TORVORIX.Common.Utility.TrialTransactionsLeft <= 0)
		{
			LicenseForm licenseForm = new LicenseForm();
			licenseForm.ShowDialog();
			return;
		}

		if (listView1.Items.Count != 0)
		{
			/* Send the grand total amount and the customer account
			 * to the payment form
			 */
			PaymentForm2 frmPayment = new PaymentForm2();
			frmPayment.TotalDue = double.Parse(
				TORVORIX.Common.Utility.ConvertForeignMoney(grandTotalTextBox.Text));
			frmPayment.customerNumber = currentCustomer.AccountNumber;
			frmPayment.ShowDialog();

			if (frmPayment.IsPaymentCompleted)
			{
				currentOrder.AmountTendered = frmPayment.TenderedAmount;
				currentOrder.AuthorizationNumber = frmPayment.selectedReference;
				currentOrder.Change = frmPayment.ChangeAmount;
				currentOrder.PaymentType = frmPayment.selectedMethod;
				// For "Charge" payments the order stores the customer id looked up from the
				// account number the payment form returns.
				if (frmPayment.selectedMethod == "Charge")
					currentOrder.AccountNumber = customerManager.GetCustomer(frmPayment.customerNumber).CustomerId;

				// Show the change to the cashier
				AmountDisplayForm changeDisplayForm = new AmountDisplayForm();
				changeDisplayForm.totalAmount = currentOrder.Change;
				changeDisplayForm.ShowDialog();

				CompleteTransaction();
			}
		}
		else
		{
			MessageBox.Show("No hay artículos insertados en ésta transacción; por favor entre los artículos");
			skuUPCNumberTextBox.Select();
		}
	}

	// Event Handler for the lookup
	private void lookUpButton_Click(object sender, System.EventArgs e)
	{
		ProductLookupForm frmProductSearch = new ProductLookupForm();
		frmProductSearch.ShowDialog();

		// An empty id means the lookup was closed without a choice.
		if (frmProductSearch.SelectedProductId.Length > 0)
		{
			skuUPCNumberTextBox.Text = frmProductSearch.SelectedProductId;
			addItemButton.PerformClick();
		}
	}

	private void PointOfSaleForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
	{
		if (e.KeyCode == Keys.Escape)
			this.Close();

		if (e.KeyCode == Keys.F9)
		{
			MessageBox.Show(this, StringLookup.GetString(214333437));
			DatabaseConnectionForm databaseConnectionForm = new DatabaseConnectionForm();
			databaseConnectionForm.ShowDialog();
		}

		// Equals(Keys.Control) holds only when Ctrl alone is held, so Ctrl+Shift+F12 does not
		// start the reset.
		if (Control.ModifierKeys.Equals(Keys.Control))
			if (e.KeyCode == Keys.F12)
			{
				//Only allow a superuser to perform the reset functionality
				if (TORVORIX.Common.Utility.ProgramIsRegistered)
				{
					// The full reset needs both a registered copy and the All permission.
					if (!securityManager.HasPermission(EmployeeManager.Permission.All, authenticatedEmployee.PermissionsFlag))
					{
						MessageBox.Show("No Tiene Permisos Suficientes Para Realizar Esta Función");
					}
					else if (MessageBox.Show(this, "Esto Borrará Toda La Base De Información Guardada.\r\n"
						+ "Favor De Borrar Toda Información Antes De Continuar.\r\n"
						+ "¿Está Seguro Que Desea Continuar?",
						"Confirmar Borrar Toda La Base De Información",
						MessageBoxButtons.YesNo,
						MessageBoxIcon.Warning) == DialogResult.Yes)
					{
						if (databaseManager.ResetDatabase())
							MessageBox.Show("Información Fué Cargada Satisfactoriamente");
						else
							MessageBox.Show("Ha Ocurrido un Error al Querer Eliminar La Base");
					}
				}
				else
				{
					MessageBox.Show("No Se Puede Desarrollar Esta Función Porque El Programa No Ha Sido Regsitrado");
				}
			}
	}

	#endregion

	#region Menu Item Event Handlers

	private void menuEditCompanySettings_Click(object sender, System.EventArgs e)
	{
		if (!securityManager.HasPermission(EmployeeManager.Permission.CompanySettings, authenticatedEmployee.PermissionsFlag))
		{
			MessageBox.Show("Usted No Tiene Permisos Suficientes Para Realizar Ésta Función");
			return;
		}
		CompanySettingsForm companySettingsForm = new CompanySettingsForm();
		companySettingsForm.ShowDialog();
	}

	private void menuReportViewer_Click(object sender, System.EventArgs e)
	{
		if (!securityManager.HasPermission(EmployeeManager.Permission.TransactionHistory, authenticatedEmployee.PermissionsFlag))
		{
			MessageBox.Show("Usted No Tiene Permisos Suficientes Para Realizar Ésta Función");
			return;
		}

		ReportForm reportForm = new ReportForm();
		reportForm.ShowDialog();
	}

	private void menuReportCashDrawer_Click(object sender, System.EventArgs e)
	{
		if (!securityManager.HasPermission(EmployeeManager.Permission.CashDrawers, authenticatedEmployee.PermissionsFlag))
		{
			MessageBox.Show("Usted No Tiene Permisos Suficientes Para Realizar Ésta Función");
			return;
		}

		CashDrawerDateDialog frmCashDateTime = new CashDrawerDateDialog();
		frmCashDateTime.ShowDialog();

		// The drawer report opens only when a date was chosen in the dialog.
		if (TORVORIX.Common.Utility.CashDrawerDateSelected == true)
		{
			CashDrawerForm frmCashDrawer = new CashDrawerForm();
			frmCashDrawer.ShowDialog();
		}
	}

	private void menuReportTimeIn_Click(object sender, System.EventArgs e)
	{
		ProductSelectionForm frmTimeCardscan = new ProductSelectionForm(authenticatedEmployee);
		frmTimeCardscan.ShowDialog();

		if (frmTimeCardscan.SelectedProductCode.Length > 0)
		{
			// Ask for the quantity
			IntegerInputForm2 frmAmountOfTime = new IntegerInputForm2();
			frmAmountOfTime.ShowDialog();

			// A quantity of 0 or less adds nothing.
			if (frmAmountOfTime.GetValue() > 0)
			{
				skuUPCNumberTextBox.Text = frmTimeCardscan.SelectedProductCode;
				quantityTextBox.Text = frmAmountOfTime.GetValue().ToString();
				addItemButton.PerformClick();
			}
		}
	}

	private void menuReportEmployees_Click(object sender, System.EventArgs e)
	{
		if (!securityManager.HasPermission(EmployeeManager.Permission.EmployeeManagement, authenticatedEmployee.PermissionsFlag))
		{
			MessageBox.Show("Usted No Tiene Permisos Suficientes Para Realizar Ésta Función");
			return;
		}
		EmployeeListForm frmEmployeeInformation = new EmployeeListForm();
		frmEmployeeInformation.ShowDialog();
	}

	private void menuReportReprintReceipt_Click(object sender, System.EventArgs e)
	{
		IntegerInputForm2 frmSearchReceiptOptions = new IntegerInputForm2();
		frmSearchReceiptOptions.Text = StringLookup.GetString(214331896);
		frmSearchReceiptOptions.ShowDialog();

		/* If the user has entered a receipt number it is used to
		 * look up the order
		 */
		if (frmSearchReceiptOptions.Confirmed)
		{
			TORVORIX.Common.Order order = orderManager.GetOrder(frmSearchReceiptOptions.EnteredValue);
			/* Verify if the Id is valid
			 */
			if (order.Id != System.Guid.Empty)
			{
				TORVORIX.Reports.ReportViewer reportViewerForm = new TORVORIX.Reports.ReportViewer(order,
					"TORVORIX.Reports.Templates.InvoiceFPReceipt.rdlc", "", null);
				reportViewerForm.ShowDialog();
			}
			else
			{
				MessageBox.Show("El número de identificación es incorrecto, por favor pruebe otra opción");
			}
		}
	}

	private void menuReportEmailReceipt_Click(object sender, System.EventArgs e)
	{
		// Verify that there is a server to send the message
		if (TORVORIX.Common.Settings.SmtpServer.Length == 0)
		{
			MessageBox.Show(this, "La grabación y envío de comprobantes no está habilitado." + "\r\n"
				+ "Para habilitar ésta función - Por favor entre a la opción de Configuración ',"
				, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Information);
			return;
		}
		/* Mark that the receipt is going to be e-mailed
		 */
		TORVORIX.Common.Utility.EmailReceipt = true;

		IntegerInputForm2 frmSearchReceiptOptions = new IntegerInputForm2();
		frmSearchReceiptOptions.Text = StringLookup.GetString(214331896);
		frmSearchReceiptOptions.ShowDialog();

		/* If the user has entered a receipt number it is used to
		 * look up the order
		 */
		if (frmSearchReceiptOptions.Confirmed)
		{
			TORVORIX.Common.Order order = orderManager.GetOrder(frmSearchReceiptOptions.EnteredValue);
			/* Verify if the Id is valid
			 */
			if (order.Id != System.Guid.Empty)
			{
				try
				{
					TORVORIX.Reports.ReportViewer reportViewerForm = new TORVORIX.Reports.ReportViewer(order,
						"TORVORIX.Reports.Templates.InvoiceFPReceipt.rdlc", "", null);
					reportViewerForm.ShowDialog();

					// Ask the customer the address
					EmailReceiptDialog frmEmailReceipt = new EmailReceiptDialog();
					// The account comes from the first row of the first table of the order data.
					// When no address is found, the box is left for the user to fill.
					string customerEmail = customerManager.GetCustomerEmail(rm.GetOrderData(order).Tables[0].Rows[0]["CustomerAccount"].ToString());
					if (customerEmail.Length > 0)
					{
						frmEmailReceipt.txtEmail.Text = customerEmail;
					}
					frmEmailReceipt.ShowDialog();
					// Verify the result
					if (frmEmailReceipt.SendConfirmed)
					{
						// Send the receipt
						MessageBox.Show(rm.SendEmailWithAttachment(TORVORIX.Common.Utility.EmailReceiptAddress,
							TORVORIX.Common.Settings.Email, TORVORIX.Common.Settings.SmtpServer, 25, TORVORIX.Common.Settings.EmailUsername,
							TORVORIX.Common.Settings.EmailPassword, false, TORVORIX.Common.Settings.Name + StringLookup.GetString(214335172),
							TORVORIX.Common.Utility.EmailReceiptMessage, "PDF", TORVORIX.Common.Utility.AppFolderPath + "Temp\\AutoSave.pdf"));
					}
				}
				catch (Exception e1)
				{
					MessageBox.Show(e1.Message);
				}
			}
			else
			{
				MessageBox.Show("El número de identificación es incorrecto, por favor pruebe otra opción");
			}
		}
		/* Set as false again the e-mailing of the receipt
		 */
		TORVORIX.Common.Utility.EmailReceipt = false;
	}

	private void menuReportVoid_Click(object sender, System.EventArgs e)
	{
		if (!securityManager.HasPermission(EmployeeManager.Permission.VoidReceipts, authenticatedEmployee.PermissionsFlag))
		{
			MessageBox.Show("Usted No Tiene Permisos Suficientes Para Realizar Ésta Función");
			return;
		}

		IntegerInputForm2 frmSearchReceiptOptions = new IntegerInputForm2();
		frmSearchReceiptOptions.Text = StringLookup.GetString(214331896);
		frmSearchReceiptOptions.ShowDialog();

		/* If the user has entered a receipt number it is used to
		 * look up the order
		 */
		if (frmSearchReceiptOptions.Confirmed)
		{
			TORVORIX.Common.Order order = orderManager.GetOrder(frmSearchReceiptOptions.EnteredValue);
			/* Verify if the Id is valid
			 */
			if (order.Id != System.Guid.Empty)
			{
				/* Confirm the void option with the user
				 */
				if (MessageBox.Show("¿Usted está seguro que desea anular el comprobante?",
					StringLookup.GetString(214335022), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					if (orderManager.VoidTransaction(order.Id))
					{
						MessageBox.Show("Transacción Anulada");

						TORVORIX.Common.DataObjects.Parameter parameter = new TORVORIX.Common.DataObjects.Parameter();
						parameter.Name = "[TORVORIX.Receipts].[CancelledSale]";
						parameter.Value = "[TORVORIX.Receipts].[CancelledSale]";

						List<TORVORIX.Common.DataObjects.Parameter> arrayParameters = new List<TORVORIX.Common.DataObjects.Parameter>();
						arrayParameters.Add(parameter);

						TORVORIX.Reports.ReportViewer reportViewerForm = new TORVORIX.Reports.ReportViewer(order,
							"TORVORIX.Reports.Templates.InvoiceFPReceipt.rdlc", "", arrayParameters);
						reportViewerForm.ShowDialog();
					}
					else
					{
						MessageBox.Show("Disculpe hubo un error al querer procesar ésta información");
					}
				}
			}
			else
			{
				MessageBox.Show("El número de identificación es incorrecto, por favor pruebe otra opción");
			}
		}
	}

	private void menuReportRefund_Click(object sender, System.EventArgs e)
	{
		if (!securityManager.HasPermission(EmployeeManager.Permission.Refunding, authenticatedEmployee.PermissionsFlag))
		{
			MessageBox.Show("Usted No Tiene Permisos Suficientes Para Realizar Ésta Función");
			return;
		}
		bool refundWithNoReceipt = false;

		RefundSelectionDialog frmRefund = new RefundSelectionDialog();
		frmRefund.ShowDialog();

		/* If the user has entered a value in the account textbox this value is used
		 * to look up the order
		 */
		if (frmRefund.InvoiceNumber > 0)
		{
			TORVORIX.Common.Order refundOrder = orderManager.GetCompleteOrderInformation(frmRefund.InvoiceNumber);
			/* Verify if the Id is valid
			 */
			if (refundOrder.Id != System.Guid.Empty)
			{
				if (!frmRefund.IsFullRefund)
				{
					/* Let the user choose the items of the order
					 */
					OrderRefundForm verifyRefundScreen = new OrderRefundForm();
					verifyRefundScreen.orderId = frmRefund.InvoiceNumber;
					verifyRefundScreen.ShowDialog();

					// When the refund screen reports no item selected, the refund amount is taken
					// from it and the flag skips the confirmation below, going straight to the
					// cancelled message.
					if (!verifyRefundScreen.itemSelected)
					{
						frmRefund.RefundAmount = verifyRefundScreen.refundTotal;

						refundWithNoReceipt = true;
					}
				}

				// Confirm the refund option with the user
				if (!refundWithNoReceipt && MessageBox.Show("¿Usted está seguro que desea hacer ésta " + "devolución?",
					StringLookup.GetString(214335022), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
				{
					TORVORIX.Common.DataObjects.Parameter parameter = new TORVORIX.Common.DataObjects.Parameter();
					parameter.Name = "[TORVORIX.Receipts].[Refund]";
					parameter.Value = "[TORVORIX.Receipts].[Refund]";

					List<TORVORIX.Common.DataObjects.Parameter> arrayParameters = new List<TORVORIX.Common.DataObjects.Parameter>();
					arrayParameters.Add(parameter);

					TORVORIX.Reports.ReportViewer reportViewerForm = new TORVORIX.Reports.ReportViewer(refundOrder,
						"TORVORIX.Reports.Templates.InvoiceFPReceipt.rdlc", "", arrayParameters);
					reportViewerForm.ShowDialog();

					// Items of the original order whose ProductId is not in the refund list are
					// the returned ones. FindAll builds a separate list, so clearing
					// refundOrder.Items below leaves it intact for restocking.
					List<TORVORIX.Common.Product> returnedItems = refundOrder.Items.FindAll(p => !TORVORIX.Common.Utility.refundTransactionItems.Exists(k => k.ProductId == p.ProductId));
					// The paid total is read before the order is recalculated, and the refunded
					// amount is the difference: 30 paid and 18 left gives 12.
					double paidTotal = refundOrder.Total;
					refundOrder.Items.Clear();
					refundOrder.Items = TORVORIX.Common.Utility.refundTransactionItems;
					// Update Amounts
					UpdateAmounts(ref refundOrder);
					// UpdateAmounts also writes the grand total box and clears the entry fields,
					// so the open sale is recalculated to put its own total back on screen.
					UpdateAmounts(ref currentOrder);

					// On failure it returns before the refund is recorded or stock is put back.
					if (!orderManager.UpdateOrder(refundOrder))
					{
						MessageBox.Show("Ha ocurrido un error al actualizar la orden");
						return;
					}
					orderManager.RefundTransaction(refundOrder.Id, paidTotal - refundOrder.Total, frmRefund.IsFullRefund);

					// Print Receipt

					TORVORIX.Reports.ReportViewer reportViewerFormPostReturn = new TORVORIX.Reports.ReportViewer(refundOrder,
						"TORVORIX.Reports.Templates.InvoiceFPReceipt.rdlc", "", null);
					reportViewerFormPostReturn.ShowDialog();

					// Update Inventory Level

					foreach (TORVORIX.Common.Product p in returnedItems)
					{
						productManager.UpdateInventoryLevel(p.ProductId, p.QuantityOrdered);
					}

					MessageBox.Show("Artículos Añadidos Al Inventario Satisfactoriamente");

				}
				else
				{
					MessageBox.Show("Se Han Cancelado Los Artículos Anteriormente Añadidos Al Inventario");
				}
			}
			else
			{
				MessageBox.Show("El número de identificación es incorrecto, por favor pruebe otra opción");
			}
		}
	}
	private void menuHelpAbout_Click(object sender, System.EventArgs e)
	{
		AboutForm frmAbout = new AboutForm();
		frmAbout.ShowDialog();
	}

	private void menuHelpRegister_Click(object sender, System.EventArgs e)
	{
		LicenseForm licenseForm = new LicenseForm();
		licenseForm.ShowDialog();
	}

	private void menuReportStoreInformationItem_Click(object sender, System.EventArgs e)
	{
		if (!securityManager.HasPermission(EmployeeManager.Permission.StoreSettings, authenticatedEmployee.PermissionsFlag))
		{
			MessageBox.Show("Usted No Tiene Permisos Suficientes Para Realizar Ésta Función");
			return;
		}
		StoreSettingsDialog frmStoreInformation = new StoreSettingsDialog();
		frmStoreInformation.ShowDialog();
	}

	private void menuEditBackupDatabase_Click(object sender, System.EventArgs e)
	{
		if (!securityManager.HasPermission(EmployeeManager.Permission.BackupDatabase, authenticatedEmployee.PermissionsFlag))
		{
			MessageBox.Show("Usted No Tiene Permisos Suficientes Para Realizar Ésta Función");
			return;
		}
		// Show the waiting screen
		WaitScreen.lblMessage.Text = "Creando Respaldo \r\ny Comprimiendo Archivos";
		WaitScreen.Show();
		WaitScreen.Update();
		// Description of the browser dialog
		this.folderBrowserDialog1.Description = "Seleccione Carpeta Para Salvar Respaldo";

		//Tell the user to select folder for backup
		if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
		{
			WaitScreen.Update();

			// The backup always uses the file name EZRPOSDB.DAT inside the chosen folder.
			TORVORIX.Common.Utility.BackupFolderPath = this.folderBrowserDialog1.SelectedPath + "\\EZRPOSDB.DAT";
			/* Finally verify if the database was backed up successfully
			 */
			if (databaseManager.BackupDatabase(TORVORIX.Common.Utility.BackupFolderPath))
			{
				MessageBox.Show("El respaldo ocurrió satisfactoriamente");
			}
			else
			{
				MessageBox.Show("La creación de respaldo falló");
			}
		}

		// Hide the waiting screen
		WaitScreen.Hide();
	}

	private void menuEditRestoreDatabase_Click(object sender, System.EventArgs e)
	{
		if (!securityManager.HasPermission(EmployeeManager.Permission.RestoreDatabase, authenticatedEmployee.PermissionsFlag))
		{
			MessageBox.Show("Usted No Tiene Permisos Suficientes Para Realizar Ésta Función");
			return;
		}
		// Show the waiting screen
		WaitScreen.lblMessage.Text = "Restaurando Respaldo";
		WaitScreen.Show();
		WaitScreen.Update();

		openFileDialog1.FileName = string.Empty;
		/* The filter specifies that we can only read the files of type: 
		 * Files with the extension .dat
		 */
		openFileDialog1.Filter = "Archivo de Respaldo|*.dat;*.DAT";
		openFileDialog1.CheckFileExists = true;
		/* Determine if the application needs to prompt for a password
		 * before the restore
		 */
		RestoreBackupForm formOpenSelectedPassword = new RestoreBackupForm();
		// The password form is shown only when a database password is stored and it does not
		// decrypt to "empty".
		if (TORVORIX.Common.Utility.GetSingleConfigurationSetting("DatabasePassword").Length > 0)
		{
			// Decrypt the configuration settings
			if (TORVORIX.Common.Utility.Encryption
				.Decrypt(TORVORIX.Common.Utility.GetSingleConfigurationSetting("DatabasePassword"), "TORVORIX")
				.ToLower() != "empty")
			{
				formOpenSelectedPassword.ShowDialog();
			}
		}
		/* Ask where the backup file is located
		 */
		if (!formOpenSelectedPassword.RestoreCancelled &&
			!TORVORIX.Common.Utility.RestoreFromOnline && openFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
		{
			TORVORIX.Common.Utility.RestoreDatabasePath = openFileDialog1.FileName;
		}
		/* If we are doing an online restore or the offline restore file is known no need to browse for
		 * the back up on the stations
		 */
		if (!formOpenSelectedPassword.RestoreCancelled &&
			TORVORIX.Common.Utility.RestoreFromOnline || TORVORIX.Common.Utility.RestoreDatabasePath.Length > 0)
		{
			WaitScreen.Update();

			/* Restore database backup
			 */
			if (databaseManager.RestoreDatabase())
			{
				MessageBox.Show(this, "Restauración Ocurrió Satisfactoriamente \r\n"
					+ "Por favor entre nuevamente para que los cambios ocurran" + "\r\n"
					+ "Contacte a NordeTo Para más Información");
			}
			else
			{
				MessageBox.Show(this, "Restauración Falló \r\nPor Favor Contacte a NordeTo Para Ayudarle");
			}

		}

		// Hide the waiting screen
		WaitScreen.Hide();
	}

	private void menuEditCategories_Click(object sender, System.EventArgs e)
	{
		if (!securityManager.HasPermission(EmployeeManager.Permission.ProductMaintenance, authenticatedEmployee.PermissionsFlag))
		{
			MessageBox.Show("Usted No Tiene Permisos Suficientes Para Realizar Ésta Función");
			return;
		}
		CategoryManagerForm frmEI = new CategoryManagerForm();
		frmEI.Text = "Categorías";
		frmEI.ShowDialog();
	}

	private void menuEditDepartments_Click(object sender, System.EventArgs e)
	{
		if (!securityManager.HasPermission(EmployeeManager.Permission.ProductMaintenance, authenticatedEmployee.PermissionsFlag))
		{
			MessageBox.Show("Usted No Tiene Permisos Suficientes Para Realizar Ésta Función");
			return;
		}
		DepartmentManagementForm frmEI = new DepartmentManagementForm();
		frmEI.Text = "Departamentos";
		frmEI.ShowDialog();
	}

	private void menuEditInventory_Click(object sender, System.EventArgs e)
	{
		if (!securityManager.HasPermission(EmployeeManager.Permission.ProductMaintenance, authenticatedEmployee.PermissionsFlag))
		{
			MessageBox.Show("Usted No Tiene Permisos Suficientes Para Realizar Ésta Función");
			return;
		}
		InventoryForm inventoryForm = new InventoryForm();
		inventoryForm.ShowDialog();
	}

	private void menuReportCustomerReport_Click(object sender, System.EventArgs e)
	{
		if (!securityManager.HasPermission(EmployeeManager.Permission.CustomerMaintenance, authenticatedEmployee.PermissionsFlag))
		{
			MessageBox.Show("Usted No Tiene Permisos Suficientes Para Realizar Ésta Función");
			return;
		}
		// Open the customer account search
		CustomerAccountForm frmESearchForClients = new CustomerAccountForm();
		frmESearchForClients.ShowDialog();

		if (TORVORIX.Common.Utility.CustomerAccount.Length > 0)
		{
			// Open the customer payments
			CustomerPaymentForm fci = new CustomerPaymentForm(TORVORIX.Common.Utility.CustomerAccount);
			fci.ShowDialog();
		}
	}

	private void menuToolsMassEmail_Click(object sender, System.EventArgs e)
	{
		if (!securityManager.HasPermission(EmployeeManager.Permission.MassEmail, authenticatedEmployee.PermissionsFlag))
		{
			MessageBox.Show("Usted No Tiene Permisos Suficientes Para Realizar Ésta Función");
			return;
		}

		// Verify that there is a server to send the messages
		if (TORVORIX.Common.Settings.SmtpServer.Length < 5)
		{
			MessageBox.Show(this, "La grabación y envío de comprobantes no está habilitado." + "\r\n"
				+ "Para habilitar ésta función - Por favor entre a la opción de Configuración ',"
				, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Information);
			return;
		}

		MassEmailForm massEmailForm = new MassEmailForm();
		massEmailForm.ShowDialog();
	}

	private void menuHistoryBrowser_Click(object sender, System.EventArgs e)
	{
		try
		{
			System.Diagnostics.Process.Start(TORVORIX.Common.Utility.AppFolderPath + "POSHistory.htm");
		}
		catch
		{
			MessageBox.Show(this, "No se pudo encontrar el archivo Historial Web de POS."
				+ " Por favor verifique que Microsoft Internet Explorer esté instalado en su computadora."
				, StringLookup.GetString(214334779), MessageBoxButtons.OK, MessageBoxIcon.Information);
		}
	}
	#endregion

	#region Methods

	private void UpdateAmounts(ref TORVORIX.Common.Order currentOrder)
	{
		currentOrder.SubTotal = 0.0;
		currentOrder.Tax = 0.0;
		currentOrder.Total = 0.0;

		foreach (TORVORIX.Common.Product current in currentOrder.Items)
		{
			if (currentOrder.Discount.Type == "%")
			{
				// Price itself is overwritten, so the discount Amount works as a multiplier
				// applied once per call: Amount 0.9 turns a price of 10 into 9, and a second call
				// would give 8.1.
				current.Price = current.Price * currentOrder.Discount.Amount;
				current.ExtendedPrice = current.Price * current.QuantityOrdered;
			}

			currentOrder.SubTotal += current.Price * current.QuantityOrdered;

			/* If the item is taxable and if the customer matches that requirement tax must added
			 * but if the customer doesn't match that requirement the tax amount should be zero
			 */
			if ((current.Taxable) &&
				(currentCustomer.IsTaxable))
			{
				// The Tax rate is derived from the store settings
				currentOrder.Tax += current.Price * current.QuantityOrdered * (TORVORIX.Common.Settings.TaxRate / 100d);

				// Add any other tax to the normal tax
				foreach (TORVORIX.Common.TaxRate tr in companyManager.GetAdditionalTaxRates())
				{
					if (tr.Type == "%")
					{
						currentOrder.Tax += current.Price * current.QuantityOrdered * (tr.Rate / 100d);
					}
					else
					{
						currentOrder.Tax += current.QuantityOrdered * tr.Rate;
					}
				}
			}

		}

		/* Verify if there is a discount made to the order, because in this point we need
		 * to re-calculate the taxes and the discount applied to the order
		 */
		if (currentOrder.Discount.Type == "$")
		{
			if (currentOrder.Tax > 0)
			{
				// A "$" discount lowers the tax by the discount times each percentage rate: a
				// discount of 5 at 7% removes 0.35. Fixed per-unit rates are not reduced, and this
				// step is skipped when no tax was charged.
				currentOrder.Tax = currentOrder.Tax - currentOrder.Discount.Amount * (TORVORIX.Common.Settings.TaxRate / 100d);
				foreach (TORVORIX.Common.TaxRate tr in companyManager.GetAdditionalTaxRates())
				{
					if (tr.Type == "%")
					{
						currentOrder.Tax = currentOrder.Tax - currentOrder.Discount.Amount * (tr.Rate / 100d);
					}
				}
			}
			// Subtotal 50, discount 5 and tax 3.15 give 48.15.
			currentOrder.Total = currentOrder.SubTotal - currentOrder.Discount.Amount + currentOrder.Tax;
		}
		else
		{
			currentOrder.Total = currentOrder.SubTotal + currentOrder.Tax;
		}

		// Uses the default double format, e.g. "$48.15". The payment form gets the total by
		// parsing this text back through ConvertForeignMoney.
		grandTotalTextBox.Text = string.Format("${0}", currentOrder.Total);

		// Clear the quantity the sku or UPC number for the next item
		quantityTextBox.Text = "1";
		skuUPCNumberTextBox.Clear();
		skuUPCNumberTextBox.Select();

		// Modify the alternated colors on the listview to be correct
		foreach (System.Windows.Forms.ListViewItem lvi in this.listView1.Items)
		{
			// Indexes shift after inserts and removals, so the stripes are reassigned for every
			// row.
			if ((lvi.Index % 2) == 0)
			{
				lvi.BackColor = System.Drawing.Color.White;
			}
			else
			{
				lvi.BackColor = System.Drawing.Color.SeaShell;
			}
		}
	}

	private bool ClearAmounts()
	{
		currentCustomer = new TORVORIX.Common.Customer();
		currentOrder = new TORVORIX.Common.Order();
		// Every transaction gets a new Id and a new order object.
		currentOrder.Id = System.Guid.NewGuid();
		currentOrder.EmployeeId = TORVORIX.Common.Settings.EmployeeId;

		grandTotalTextBox.Text = "$0.00";
		listView1.Items.Clear();
		skuUPCNumberTextBox.Select();

		return true;
	}

	private void CompleteTransaction()
	{
		// Show the waiting screen
		WaitScreen.lblMessage.Text = "Ahora se Procesará la Impresión"
			+ "\r\nPor Favor Espere";
		WaitScreen.Show();
		WaitScreen.Update();

		//Create the order in the database
		if (!orderManager.CompleteTransaction(ref currentOrder))
		{
			MessageBox.Show("Ha Ocurrido un Error al Procesar esta Instrucción",
				"Nota del Sistema",	MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
		else
		{
			// Print Recipt
			TORVORIX.Reports.ReportViewer reportViewerForm = new TORVORIX.Reports.ReportViewer(currentOrder,
				"TORVORIX.Reports.Templates.InvoiceFPReceipt.rdlc", "", null);
			reportViewerForm.ShowDialog();

			//Reset screen
			ClearAmounts();
		}


		WaitScreen.Hide();
	}

	#endregion
}
