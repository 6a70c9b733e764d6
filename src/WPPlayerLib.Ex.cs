/*
 * Integer codes for document tool operations and document processing states; in both, every
 * nonzero member is a single bit, so several fit in one int.
 */
namespace TorsaVia
{
    public enum EWrlDocToolType : int
    {
        DOCTOOLTYPE_ADDCONTENT = 256,
        DOCTOOLTYPE_EXPORT = 2,
        DOCTOOLTYPE_FORMATTRANS = 32,
        DOCTOOLTYPE_GETBYTEDATA = 8192,
        DOCTOOLTYPE_GETPROPERTY = 4096,
        DOCTOOLTYPE_PRINT = 4,
        DOCTOOLTYPE_REPLACE = 128,
        DOCTOOLTYPE_SAVEAS = 1,
        DOCTOOLTYPE_STREAMRECORD = 16,
        DOCTOOLTYPE_STREAMTRANS = 8,
        DOCTOOLTYPE_TRANSDATA = 64,
        DOCTOOLTYPE_UNKNOWN = 0
    }

    /// <summary>
    /// Declared without ': int', which is the default underlying type anyway, so it matches the
    /// other enums in size.
    /// </summary>
    public enum EWrlDocStatus
    {
        DOCSTATUS_UNKNOWN = 0,
        DOCSTATUS_WAIT = 1,
        DOCSTATUS_READY = 2,
        DOCSTATUS_DOWNING = 4,
        DOCSTATUS_RUNING = 8,
        DOCSTATUS_OK      = 16,
        DOCSTATUS_CANCEL = 32,
        DOCSTATUS_ERROR = 64
    }
}
