/*
 * Builds a repository that makes sure every model table exists in the database its connection
 * points to. The base constructor stores the connection first, then CreateTables issues one
 * CreateTable call per model type. A new database file is therefore fully set up before the
 * instance reaches a caller such as SQLNetDataFactory.
 */
using Branenor.Portable.Model;
using System.Linq.Expressions;

namespace Branenor.Portable.DataAccess
{    
    /// <summary>
    /// Inherits all query, insert, update and delete methods from SQLNetRepository, including that
    /// class's static lock.
    /// </summary>
    public class SQLNetCreateData : SQLNetRepository
    {
        public SQLNetCreateData(SQLite.Net.SQLiteConnection sqliteConn)
            : base(sqliteConn)
        {
            // Runs on every construction; SQLNetDataFactory builds one instance per database path,
            // so through it this runs once per path.
            CreateTables();
        }

        private void CreateTables()
        {
            // sqlite-net's CreateTable creates a table only when it is missing and adds absent
            // columns to one that exists, so calling it against an existing database keeps its
            // rows. A new model type needs its own line here before the repository methods can
            // query its table.
            _dbConnection.CreateTable<AppSettingsInfo>();
            _dbConnection.CreateTable<AttachmentListInfo>();
            _dbConnection.CreateTable<CertificateInfo>();
            _dbConnection.CreateTable<CertPublicKeyInfo>();
            _dbConnection.CreateTable<SignCertPublicKeyInfo>();
            _dbConnection.CreateTable<ContactInfo>();
            _dbConnection.CreateTable<ContactUploadInfo>();
            _dbConnection.CreateTable<MailAccountInfo>();
            _dbConnection.CreateTable<MailFolderInfo>();
            _dbConnection.CreateTable<MailInfo>();
            _dbConnection.CreateTable<MailServerInfo>();
            
            _dbConnection.CreateTable<VerificationMessageInfo>();
            _dbConnection.CreateTable<BranenorGroupInfo>();
            _dbConnection.CreateTable<BranenorGroupMemberInfo>();
            _dbConnection.CreateTable<DomainIPInfo>();
            _dbConnection.CreateTable<PwdTimeOutInfo>();
            _dbConnection.CreateTable<MailSetting>();
            _dbConnection.CreateTable<MailServerSetting>();
            _dbConnection.CreateTable<LogInfo>();

            _dbConnection.CreateTable<MailBodyInfo>();
            _dbConnection.CreateTable<CCSPCertificateCache>();
            _dbConnection.CreateTable<BlackEmaillist>();

            _dbConnection.CreateTable<BlackIPList>();
            _dbConnection.CreateTable<WhiteList>();
            _dbConnection.CreateTable<UpLoadAccountInfo>();
            _dbConnection.CreateTable<UsedCount>();
            _dbConnection.CreateTable<MailConfig>();

            _dbConnection.CreateTable<MailConfigMX>();
            _dbConnection.CreateTable<ValidateCertCacheInfo>();
            _dbConnection.CreateTable<MailSearchHistoryInfo>();
            _dbConnection.CreateTable<IntermediaCertificateCache>();
            _dbConnection.CreateTable<ApplyIdentityInfo>();

            _dbConnection.CreateTable<PicInfo>();
            _dbConnection.CreateTable<IdentityCertInfo>();
            _dbConnection.CreateTable<AppleInAppPurchase>();
            _dbConnection.CreateTable<IdentityFreeInfo>();
            _dbConnection.CreateTable<MailRuleInfo>();

            _dbConnection.CreateTable<NoticeInfo>();
            _dbConnection.CreateTable<SyncTimeInfo>();
            _dbConnection.CreateTable<RequestCertParam>();

            _dbConnection.CreateTable<CrlCache>();
            _dbConnection.CreateTable<GetCertFailedInfo>();
            _dbConnection.CreateTable<ValidationMailInfo>();
            _dbConnection.CreateTable<OAuthInfo>();
            _dbConnection.CreateTable<ServerCertStatus>();
            _dbConnection.CreateTable<AttachmentsScanInfo>();


        }
    }
}
