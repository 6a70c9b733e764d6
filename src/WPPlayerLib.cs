/*
 * Integer codes for the player library's push, content, install, payment, log, permission,
 * connection, path, encryption, plugin and server-approval settings, plus browser kinds and device
 * levels. Every enum except EWrlContentType, EWrlBrowserType, EWrlCertType and EWrlNetEncryType
 * gives each nonzero member its own bit, so several can share one int. A zero member, where
 * present, is what an unset field of that type holds.
 */
namespace TorsaVia
{
    public enum EWrlSocketPushType : int
    {
        SOCKETPUSHTYPE_PLUGINREQ = 1,
        SOCKETPUSHTYPE_UNKNOWN = 0
    }
    
    
    /// <summary>
    /// FILE is 3, equal to NORMALTEXT | BINARY, so these values are codes to compare, not bits to
    /// test.
    /// </summary>
    public enum EWrlContentType : int
    {
        CONTENTTYPE_BINARY = 2,
        CONTENTTYPE_FILE = 3,
        CONTENTTYPE_JSONMSG = 0,
        CONTENTTYPE_NORMALTEXT = 1
    }
    
    
    /// <summary>
    /// Single-bit values, so one state stored with others can be tested with &amp;, e.g. (s &amp;
    /// INSTALLSTATUS_ERROR) != 0 for 272 = ERROR | INSOK.
    /// </summary>
    public enum EWrlInstallStatus : int
    {
        INSTALLSTATUS_CANCEL = 32,
        INSTALLSTATUS_DOWNING = 2,
        INSTALLSTATUS_DOWNOK = 4,
        INSTALLSTATUS_ERROR = 256,
        INSTALLSTATUS_INSOK = 16,
        INSTALLSTATUS_UNKNOWN = 0,
        INSTALLSTATUS_UPDATE = 8,
        INSTALLSTATUS_WAITDOWN = 1
    }
    
    public enum EWrlDevLevel : int
    {
        DEVLEVEL_ADVANCE = 2,
        DEVLEVEL_GOLD = 4,
        DEVLEVEL_NORMAL = 1,
        DEVLEVEL_UNKNOWN = 0
    }
    
    
    /// <summary>
    /// Codes, not bits: 37 has the bits of 32, 4 and 1, which are 360, FIREFOX and IE, so only ==
    /// tells these apart.
    /// </summary>
    public enum EWrlBrowserType : int
    {
        BROWSERTYPE_360 = 32,
        BROWSERTYPE_360AI = 37,
        BROWSERTYPE_360ENT = 35,
        BROWSERTYPE_360GAME = 36,
        BROWSERTYPE_360SE = 33,
        BROWSERTYPE_360X = 34,
        BROWSERTYPE_BRAVE = 5,
        BROWSERTYPE_CHROME = 2,
        BROWSERTYPE_DINGDING = 65,
        BROWSERTYPE_DOUBAO = 66,
        BROWSERTYPE_DOUBLECORE = 45,
        BROWSERTYPE_EDGE = 16,
        BROWSERTYPE_ELECTRON = 20,
        BROWSERTYPE_FIREFOX = 4,
        BROWSERTYPE_GTJA = 73,
        BROWSERTYPE_HAITAI = 57,
        BROWSERTYPE_HUAWEI = 70,
        BROWSERTYPE_IE = 1,
        BROWSERTYPE_LENOVO = 40,
        BROWSERTYPE_LIEBAO = 63,
        BROWSERTYPE_MAXTHON = 62,
        BROWSERTYPE_NWJS = 21,
        BROWSERTYPE_OPERA = 8,
        BROWSERTYPE_QIANXIN = 55,
        BROWSERTYPE_QQ = 50,
        BROWSERTYPE_QUARK = 61,
        BROWSERTYPE_SAFARI = 90,
        BROWSERTYPE_SOGOU = 60,
        BROWSERTYPE_UNITY3D = 22,
        BROWSERTYPE_UNKNOWN = 0,
        BROWSERTYPE_UNREALENGINE = 23,
        BROWSERTYPE_UOS = 80,
        BROWSERTYPE_VIVALDI = 9,
        BROWSERTYPE_WECHAT = 51,
        BROWSERTYPE_YANDEX = 10
    }
    
    
    public enum EWrlPayUse : int
    {
        PAYUSE_DEV = 8,
        PAYUSE_FREE = 1,
        PAYUSE_PAY = 2,
        PAYUSE_TRY = 4,
        PAYUSE_UNKNOWN = 0
    }
    
    /// <summary>
    /// No member is 0, so a default-initialised field of this type matches none of the names.
    /// </summary>
    public enum EWrlLogReportType : int
    {
        LOGREPORTTYPE_CRITICAL = 4,
        LOGREPORTTYPE_DEBUG = 1,
        LOGREPORTTYPE_ENABLEOUT = 8,
        LOGREPORTTYPE_WARNING = 2
    }
    
    public enum EWrlAppletDenyType : int
    {
        APPLETDENYTYPE_EDIT = 1,
        APPLETDENYTYPE_EXPORT = 4,
        APPLETDENYTYPE_PRINT = 2,
        APPLETDENYTYPE_RECORD = 32,
        APPLETDENYTYPE_SAVELOCAL = 8,
        APPLETDENYTYPE_SCREENSHOT = 16,
        APPLETDENYTYPE_UNKNOWN = 0
    }
    
    /// <summary>
    /// Thirteen single-bit options from 1 to 4096, so any combination fits in 13 bits, at most
    /// 8191; e.g. HTTP | HTTPS is 3.
    /// </summary>
    public enum EWrlAuthControl : int
    {
        AUTHCONTROL_DEVDOG = 1024,
        AUTHCONTROL_DEVIDAUTH = 128,
        AUTHCONTROL_DOMAIN = 256,
        AUTHCONTROL_HTTP = 1,
        AUTHCONTROL_HTTPS = 2,
        AUTHCONTROL_HTTPSERVER = 2048,
        AUTHCONTROL_LOCALAPPLET = 32,
        AUTHCONTROL_MUTILANG = 4,
        AUTHCONTROL_NOSAFECHECK = 16,
        AUTHCONTROL_PLUSAI = 4096,
        AUTHCONTROL_REMOTEAPP = 64,
        AUTHCONTROL_SHOWUSER = 512,
        AUTHCONTROL_SILENTINS = 8,
        AUTHCONTROL_UNKNOWN = 0
    }
    
    /// <summary>
    /// Sequential codes: APACHE | IIS gives 3, which reads back as NGINX, so combining them
    /// misreads the value.
    /// </summary>
    public enum EWrlCertType : int
    {
        CERTTYPE_APACHE = 1,
        CERTTYPE_IIS = 2,
        CERTTYPE_NGINX = 3,
        CERTTYPE_OTHER = 5,
        CERTTYPE_TOMCAT = 4,
        CERTTYPE_UNKNOWN = 0
    }
    
    public enum EWrlCloseConnType : int
    {
        CLOSECONNTYPE_EXIT = 2,
        CLOSECONNTYPE_UNKNOWN = 0,
        CLOSECONNTYPE_UPDATE = 1
    }
    
    public enum EWrlConnCtrlType : int
    {
        CONNCTRLTYPE_ADMINRUN = 4,
        CONNCTRLTYPE_DESKTOP = 8,
        CONNCTRLTYPE_GZIP = 2,
        CONNCTRLTYPE_LOG = 1,
        CONNCTRLTYPE_NONE = 0
    }

    public enum EWrlControlType : int
    {
        CONTROLTYPE_AUTORUN = 1,
        CONTROLTYPE_UNKNOWN = 0,
        CONTROLTYPE_USBCHANGED = 2
    }

    public enum EWrlDestPath : int
    {
        DESTPATH_PLUGIN = 4,
        DESTPATH_PROGRAMDATA = 32,
        DESTPATH_PROGRAMFILES = 16,
        DESTPATH_SELECT = 8,
        DESTPATH_SYSTEM = 1,
        DESTPATH_UNKNOWN = 0,
        DESTPATH_WRL = 2
    }

    /// <summary>
    /// OK is 0 and each error is a bit, so 0 means no error and an int of 3 holds PARA and WRITE.
    /// </summary>
    public enum EWrlInsErrCode : int
    {
        INSERRCODE_OK = 0,
        INSERRCODE_PARA = 1,
        INSERRCODE_RELEASE = 4,
        INSERRCODE_WRITE = 2
    }

    public enum EWrlInstallType : int
    {
        INSTALLTYPE_FORCE = 1,
        INSTALLTYPE_HIDEUI = 32,
        INSTALLTYPE_PLUGIN = 16,
        INSTALLTYPE_REMOVE = 8,
        INSTALLTYPE_UNKNOWN = 0,
        INSTALLTYPE_UPDATE = 2,
        INSTALLTYPE_WRL = 4
    }

    /// <summary>
    /// Numbered 1 to 7 in rising order with no zero member, so default(EWrlNetEncryType) is unnamed
    /// and ordered comparisons follow the listed order.
    /// </summary>
    public enum EWrlNetEncryType : int
    {
        ENCRYTYPE_NONE = 1,
        ENCRYTYPE_SSL23 = 2,
        ENCRYTYPE_SSL3 = 3,
        ENCRYTYPE_TLS10 = 4,
        ENCRYTYPE_TLS11 = 5,
        ENCRYTYPE_TLS12 = 6,
        ENCRYTYPE_TLS13 = 7
    }

    public enum EWrlPluginOS : int
    {
        PLUGINOS_UNKNOWN = 0,
        PLUGINOS_WIN32 = 1,
        PLUGINOS_WIN64 = 2
    }

    public enum EWrlPluginType : int
    {
        PLUGINTYPE_APPLET = 8,
        PLUGINTYPE_DLLCOM = 1,
        PLUGINTYPE_DLLHOST = 16,
        PLUGINTYPE_EXE = 2,
        PLUGINTYPE_SERVICE = 4,
        PLUGINTYPE_UNKNOWN = 0
    }

    /// <summary>
    /// AUTO is 0, so an unset field of this type reads as AUTO; the other modes are the bits 1 to
    /// 8.
    /// </summary>
    public enum EWrlServerAuth : int
    {
        AUTHTYPE_AUDIT = 1,
        AUTHTYPE_AUDITOAUTO = 4,
        AUTHTYPE_AUTO = 0,
        AUTHTYPE_AUTOTOAUDIT = 2,
        AUTHTYPE_OVERTIMEOK = 8
    }
}
