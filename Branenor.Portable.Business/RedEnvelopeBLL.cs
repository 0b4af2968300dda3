/*
 * Queries RedEnvelopeInfo rows for a mail address with raw SQL built on the inherited _tableName,
 * with each query wrapped in LogHelper.OperateList under the same label string.
 */
using Branenor.Portable.Common;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.DataAccess;
using Branenor.Portable.Model;
using Branenor.Portable.ViewModel;
using System.Collections.Generic;
using System.Linq;

namespace Branenor.Portable.Business
{
    public class RedEnvelopeBLL : BaseBLL<RedEnvelopeInfo>
    {
        public List<RedEnvelopeInfo> GetListByMailAccount(string mailAccount)
           
        {
            return LogHelper.OperateList<RedEnvelopeInfo>(() =>
            {
               // Rows whose Money is 0 are left out, so an envelope whose Money is 0 never appears
               // here. The single ? placeholder is bound to mailAccount.
               string sql = string.Format("select * from  {0} where  MailAddress=? and Money!=0",_tableName);
                return _repository.GetList<RedEnvelopeInfo>(sql,mailAccount);
            }, "红包出错");
        }

        public List<RedEnvelopeInfo> GetListByBatch(string batch,string  mailAccount,RedEnvelopeType redEnvelopeType) 
        {
            return LogHelper.OperateList<RedEnvelopeInfo>(() =>
            {
                // The three ? placeholders bind by position, so batch, mailAccount and
                // redEnvelopeType must stay in the same order as Batch, MailAddress and RedType in
                // the SQL.
                string sql = string.Format("select * from   {0}  where  Batch=?  and MailAddress=? and  RedType=? ",_tableName);
                return _repository.GetList<RedEnvelopeInfo>(sql,batch, mailAccount, redEnvelopeType);


            }, "红包出错");


        }
    }
}
