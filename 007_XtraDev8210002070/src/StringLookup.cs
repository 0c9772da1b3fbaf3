/// <summary>
/// The strings of the user interface, by number.
/// </summary>
internal static class StringLookup
{
    /// <summary>
    /// The switch gives each listed id one fixed string. The id must match exactly, since there is
    /// no range or nearest-match lookup. Case labels in a C# switch must be distinct, so two
    /// entries cannot share an id. Any id not listed falls through to the default, so a mistyped id
    /// yields blank text rather than an error.
    /// </summary>
    internal static string GetString(int id)
    {
        switch (id)
        {
            // The entries mix two kinds of strings. Some are control, form or resource names, and
            // others are text shown to the user. A name is often followed by the text that goes
            // with it.
            case 214320819: return "menuEditCompanySettings";
            // In WinForms menu and button text, a single & marks the next letter as the keyboard
            // access key. For example, "&Productos" shows as Productos with the P underlined. The
            // & does not appear on screen.
            case 214320778: return "&Configuración de la Compañía";
            case 214320728: return "menuEditProducts";
            case 214320697: return "&Productos";
            case 214320686: return "menuEditCategories";
            case 214321104: return "&Categorías";
            case 214321149: return "menuEditDepartments";
            case 214320655: return "&Departamentos";
            case 214321040: return "menuEditProductsSeparator";
            case 214321022: return "menuEditInventory";
            case 214320989: return "&Inventario";
            case 214320287: return "menuEditSeparator3";
            case 214319750: return "menuTools";
            case 214319719: return "&Herramientas";
            case 214319641: return "menuReportViewer";
            case 214320120: return "&Visor de Reportes";
            case 214320107: return "menuHelp";
            case 214320087: return "A&yuda";
            case 214320033: return "&Historial Web de POS";
            case 214320020: return "menuHelpRegister";
            case 214319988: return "&Registrar Producto";
            case 214319358: return "menuToolsSeparator";
            case 214319332: return "menuToolsMassEmail";
            case 214319301: return "&Correo Masivo";
            case 214357746: return "PointOfSaleForm";
            case 214329490: return "Punto de Venta - ";
            case 214333437: return "Se abrirá la configuración de conexión a la base de datos.";
            case 214331896: return "Número de Comprobante";
            case 214335172: return " - Comprobante de Venta";
            case 214335022: return "Confirmar Transacción: ";
            case 214334779: return "Historial Web de POS";
            case 214352775: return "dataGridView1";
            case 214325227: return "cmddelete";
            case 214325211: return "&Eliminar";
            case 214325204: return "cmdedit";
            case 214325190: return "&Editar";
            case 214367737: return "cmdnew";
            case 214334222: return "&Nuevo";
            // In WinForms designer resources, "$this" stands for the form itself, so this name
            // refers to the form's own icon entry.
            case 214328788: return "$this.Icon";
            case 214352746: return "frmEmployees";
            case 214352729: return "Empleados";
            case 214352717: return "f";
            case 214352709: return "No puede eliminar al único empleado del sistema.";
            case 214352643: return "¿Está seguro que desea eliminar este empleado?";
            case 214324958: return "Confirmar Eliminación";
            case 214352073: return "Ocurrió un error al eliminar el empleado.";
            case 214328577: return "Error";
            case 214353020: return "Por favor entre el número de cuenta del cliente.";
            case 214329031: return "label1";
            case 214352970: return "Número de Cuenta:";
            case 214352946: return "txtLicenseKey";
            case 214323763: return "cmdActivate";
            case 214323759: return "Aceptar";
            case 214328346: return "cmdcancel";
            case 214328330: return "Cancelar";
            case 214352931: return "CustomerAccountForm";
            case 214352918: return "Cuenta del Cliente";
            case 214352570: return "TORVORIX.Properties.Resources";
            case 214352538: return "BitmapOne";
            case 214352532: return "BitmapTwo";
            case 214352506: return "BitmapThree";
            case 214352489: return "BitmapFour";
            case 214352485: return "BitmapFive";
            case 214353620: return "Este producto ya ha sido registrado.";
            case 214353572: return "Os";
            case 214353555: return "Esta versión del programa no requiere activación.";
            // This is the only case that is not a literal. It returns whatever Utility.UtilityKey
            // holds when GetString is called, so its result follows that member rather than
            // staying fixed.
            case 214331618: return TORVORIX.Common.Utility.UtilityKey;
            case 214353508: return "No se encontró la clave de producto. Por favor reinstale el programa.";
            case 214314959: return "kiosk";
            case 214314942: return "full";
            case 214314920: return "No se pudo obtener el enlace de compra. Se abrirá nuestra página web.";
            case 214314767: return "http://www.retailsuite.example/pricing";
            // This prefix ends with ": ", and the entry below starts with a line break. A caller
            // can therefore write prefix + value + note, and the note lands on its own line under
            // the value.
            case 214314203: return "Su clave de producto es: ";
            case 214314119: return "\r\nAnote esta clave; la necesitará para comprar su licencia.";
            case 214314059: return "Comprar Licencia";
            case 214353915: return "El producto ha sido activado satisfactoriamente. ¡Gracias por su compra!";
            case 214353818: return "La clave de licencia no es válida.";
            case 214353787: return "Por favor entre la clave de licencia.";
            // Unlike most names here, this one is in control.property form, the shape WinForms
            // uses for localized resource keys.
            case 214353150: return "label1.Text";
            case 214334463: return "label2";
            case 214353132: return "Clave de Producto:";
            // This entry and "txtLicenseKey" differ only in letter case, and so do "cmdactivate"
            // and "cmdActivate". They are separate strings, so code matching names must use the
            // exact spelling.
            case 214311335: return "txtlicensekey";
            case 214314663: return "lblproductkeyname";
            case 214319160: return "lblplease";
            case 214311358: return "Clave de Licencia:";
            case 214353104: return "cmdpurchase";
            case 214353088: return "Comprar";
            case 214353074: return "cmdactivate";
            case 214314594: return "Activar";
            case 214353395: return "Hay una nueva versión disponible. ¿Desea ver los detalles de la actualización?";
            case 214353290: return "Actualización Disponible";
            case 214353277: return "No se pudo iniciar la descarga. Por favor intente más tarde.";
            case 214328110: return "button1";
            case 214330614: return "Cerrar";
            case 214353198: return "webBrowser1";
            case 214353183: return "button2";
            case 214353165: return "Descargar Ahora";
            case 214352631: return "NewUpdates";
            case 214352601: return "Nuevas Actualizaciones";
            case 214352467: return "Seleccione el tipo de servidor:";
            case 214352416: return "rdolocal";
            case 214352412: return "Servidor Local";
            case 214352384: return "rdoglobal";
            case 214352883: return "Servidor Global (en Red)";
            case 214352850: return "cmdsave";
            case 214328125: return "Guardar";
            case 214352844: return "frmServerType";
            case 214352829: return "Tipo de Servidor";
            case 214329459: return "DatabaseType";
            case 214329453: return "Local";
            case 214352804: return "Server";
            // "appSettings" is the name of the standard key/value section in .NET configuration
            // files.
            case 214352785: return "appSettings";
            // An unknown id gives string.Empty, not null. Concatenating it adds nothing, and
            // comparing it to "" succeeds.
            default: return string.Empty;
        }
    }
}
