/*
 * Prepares the app's SQLite database: constructing a DataRepository over a sqlite-net connection
 * runs CreateTables, which makes one CreateTable call per model type, so each listed table exists
 * before any query reaches it. A model type left out of the list gets no table, and queries on it
 * fail with SQLite's no-such-table error.
 */
using System.Linq.Expressions;

namespace Branenor.Portable.DataAccess
{
    // https://www.nuget.org/packages/sqlite-net-pcl/
    public class DataRepository : SQLiteRepository
    {
        /// <summary>
        /// Tables are created in the constructor, so a DataRepository can be used as soon as it
        /// exists.
        /// </summary>
        public DataRepository(SQLite.SQLiteConnection sqliteConn)
            : base(sqliteConn)
        {
            // The base constructor runs before this body, so whatever it sets up from sqliteConn
            // is in place before any table is created.
            CreateTables();
        }

        /// <summary>
        /// Idempotent: existing tables are kept and missing columns are added, so running it on
        /// every start is harmless.
        /// </summary>
        private void CreateTables()
        {
            // Model types are written with the Model prefix because this file does not import that
            // namespace.
            _dbConnection.CreateTable<Model.AppSettingsInfo>();
            _dbConnection.CreateTable<Model.AttachmentListInfo>();
            // CertificateBLL filters this table in memory by CertAccount, use, level and dates.
            // Its columns follow CertificateInfo's properties, so renaming a property adds a new
            // empty column and leaves the old column and its data in place.
            _dbConnection.CreateTable<Model.CertificateInfo>();
            _dbConnection.CreateTable<Model.CertPublicKeyInfo>();
            _dbConnection.CreateTable<Model.SignCertPublicKeyInfo>();
            _dbConnection.CreateTable<Model.ContactInfo>();
            _dbConnection.CreateTable<Model.ContactUploadInfo>();
            _dbConnection.CreateTable<Model.MailAccountInfo>();
            _dbConnection.CreateTable<Model.MailFolderInfo>();
            _dbConnection.CreateTable<Model.MailInfo>();
            // Enum properties such as SecOption are stored as integers, so a row whose column
            // holds 0 reads back as a value that is no SSLTypeEnum member.
            _dbConnection.CreateTable<Model.MailServerInfo>();
            
            _dbConnection.CreateTable<Model.VerificationMessageInfo>();
            _dbConnection.CreateTable<Model.BranenorGroupInfo>();
            _dbConnection.CreateTable<Model.BranenorGroupMemberInfo>();
            _dbConnection.CreateTable<Model.DomainIPInfo>();
            _dbConnection.CreateTable<Model.PwdTimeOutInfo>();
            _dbConnection.CreateTable<Model.MailSetting>();
            _dbConnection.CreateTable<Model.MailServerSetting>();
            _dbConnection.CreateTable<Model.LogInfo>();

            _dbConnection.CreateTable<Model.MailBodyInfo>();
            _dbConnection.CreateTable<Model.CCSPCertificateCache>();
            _dbConnection.CreateTable<Model.BlackEmaillist>();

            _dbConnection.CreateTable<Model.BlackIPList>();
            _dbConnection.CreateTable<Model.WhiteList>();
            _dbConnection.CreateTable<Model.UpLoadAccountInfo>();
            _dbConnection.CreateTable<Model.UsedCount>();
            _dbConnection.CreateTable<Model.MailConfig>();

            _dbConnection.CreateTable<Model.MailConfigMX>();
            _dbConnection.CreateTable<Model.ValidateCertCacheInfo>();
            _dbConnection.CreateTable<Model.MailSearchHistoryInfo>();
            _dbConnection.CreateTable<Model.IntermediaCertificateCache>();
            _dbConnection.CreateTable<Model.ApplyIdentityInfo>();

            _dbConnection.CreateTable<Model.PicInfo>();
            _dbConnection.CreateTable<Model.IdentityCertInfo>();
            _dbConnection.CreateTable<Model.AppleInAppPurchase>();
            _dbConnection.CreateTable<Model.IdentityFreeInfo>();
            _dbConnection.CreateTable<Model.MailRuleInfo>();
            // NoticeBLL sends raw SQL against this table naming MailAccount, MsgTime,
            // MsgReadStatus and Id, so those property names must match the columns created here or
            // its queries fail.
            _dbConnection.CreateTable<Model.NoticeInfo>();
            
            _dbConnection.CreateTable<Model.RequestCertParam>();
            _dbConnection.CreateTable<Model.SyncTimeInfo>();
            _dbConnection.CreateTable<Model.CrlCache>();
            _dbConnection.CreateTable<Model.GetCertFailedInfo>();
            
            _dbConnection.CreateTable<Model.ValidationMailInfo>();
            _dbConnection.CreateTable<Model.OAuthInfo>();
            _dbConnection.CreateTable<Model.ServerCertStatus>();
            _dbConnection.CreateTable<Model.AttachmentsScanInfo>();
            _dbConnection.CreateTable<Model.EncryptedInfo>();

            
        }
    }
}
