/**
	デバッグコマンドのカンナ用
*/

using System.Collections.Generic;
using System.Text;

/// <summary>
/// Static debug-console handlers built on DebugCommand. Every entry point returns at once outside a
/// debug build, except the three message dumps, which have no such check of their own.
/// </summary>
public class DebugKannaCmd : DebugCommand
{
    //--------------------------------------------------------------
    #region sharp

    private static readonly string CMD_COMMON = "/cmn";
    private static readonly string CMD_APP_VERSION = "/version";
    private static readonly string CMD_USER_INFO = "/u";
    
    #endregion sharp
    //--------------------------------------------------------------
    #region static funcion
    
    /**
     * 全てのプレイヤーシーンで使える共通コマンドのチェック
     */
    public static void checkCommonCmd ()
    {
        if( ! DebugUtil.IsDebugBuild ) return;
        
        if( isCmd( CMD_COMMON ) )
        {
            // Each option is tested on its own, so one /cmn line can combine -ast, -open and -mes.
            // isCmdOption gives -1 when an option is absent.
            int optionIdx = -1;
            optionIdx = isCmdOption( "-ast" );
            if( optionIdx != -1 )
            {
                Singleton<AssetBundleManager>.getInstance().dumpList();
            }
            
            optionIdx = isCmdOption( "-res" );
            if( optionIdx != -1 )
            {
                DebugUtil.LogWarning( "not use" );
            }
            
            optionIdx = isCmdOption( "-open" );
            if( optionIdx != -1 )
            {
                OpenStageData.dump();
            }
            
            optionIdx = isCmdOption( "-mes" );
            if( optionIdx != -1 )
            {
                // Arguments 2 to 4 are read before the code knows which form was typed, and each
                // form uses a different pair of them.
                string category = getArgument(2);
                string argID = getArgument(3);
                string argGroup = getArgument(4);
                optionIdx = isCmdOption( "-group" );
                
                // With -group, argID supplies the category and argGroup the group ID, as the usage
                // text in the error shows. If either fails to parse, the error is logged and
                // nothing is dumped.
                if( optionIdx != -1 )
                {
                    // グループ指定
                    int nCategory;
                    int nGroupId;
                    
                    if( ! int.TryParse( argID, out nCategory ) || ! int.TryParse( argGroup, out nGroupId ) )
                    {
                        DebugUtil.LogError( "Category Argument Error: /cmn -mes -group Category GroupID" );
                        return;
                    }
                    
                    dumpMessageGroup( nCategory, nGroupId );
                    
                }else{
                    
                    int nCategory;
                    int nId;
                    
                    // Without -group the category is required. A missing or non-numeric message ID
                    // is not an error: it falls back to listing the whole category.
                    if( ! int.TryParse( category, out nCategory ) ) {
                        DebugUtil.LogError( "Category Argument Error: /cmn -mes Category" );
                        return;
                    }
                    
                    if( int.TryParse( argID, out nId ) )
                    {
                        dumpMessageData( nCategory, nId );
                    }
                    else
                    {
                        dumpMessageList( nCategory );
                    }
                }
            }
        }
    }
    
    /**
     * タイトルシーンで使えるコマンドのチェック
     */
    public static void checkTitleCmd()
    {
        if( ! DebugUtil.IsDebugBuild ) return;
        
        // The title scene runs the shared /cmn handling first, then the title-only /version
        // command.
        checkCommonCmd();
        
        dumpAppVersion();
    }
    
    public static void dumpAppVersion()
    {
        if( ! DebugUtil.IsDebugBuild ) return;
        
        if( isCmd( CMD_APP_VERSION ) )
        {
            DebugUtil.Log( "リリースバージョン:"+VersionData.Version + "\nアプリバージョン:" + VersionData.AppVersion );
        }
    }
    
    /**
     * DataUserInfo のダンプ
     */
    public static void dumpUserInfo( DataUserInfo info )
    {
        if( ! DebugUtil.IsDebugBuild ) return;
        
        // A null info is ignored without logging anything.
        if( info == null ) return;
        
        if( isCmd( CMD_USER_INFO ) )
        {
            DebugUtil.LogWarning( "DataUserInfo Dump Start" );
            DebugUtil.Log( "ハート:"+info.life + "/"+info.max_life +"\n回復時間:"+info.rest_times +
                "\nユーザーレベル:"+info.userLevel+"\nクリアフラグ:"+info.clearF+"\nセッションID:"+info.sessionId+"\n有料コイン:"+info.storedPaidRcValue + "\n無料コイン:"+info.storedFreeRcValue );
            
            // The item list is optional. When it is null, only the summary block is logged between
            // the start and end markers.
            if( info.stage_item != null )
            {
                StringBuilder sb = new StringBuilder();
                sb.Append( "アイテム情報\n" );
                
                foreach( ItemDataInfo item in info.stage_item )
                {
                    // Each item becomes one line: the name looked up from its client item type,
                    // then its IDs, unlock level and held count.
                    sb.Append( ItemData.getItemName((uint)item.nClientItemType) + ": id=" + item.nItem_id +" type=" + item.nItem_type_id + " unlock=" + item.nUnLockLevel + " have=" + item.nHave_item_num + "\n" );
                }
                DebugUtil.Log( sb.ToString() );
            }
            
            DebugUtil.LogWarning( "DataUserInfo Dump End" );
        }
    }
    
    //---------------------------------
    // MessageData
    
    public static void dumpMessageList( int nCategory )
    {
        StringBuilder sb = new StringBuilder();
        
        List<MessageBase> list = MessageData.getMessageList( nCategory );
        
        // Null and empty lists are both reported as an unknown category, so a category with no
        // messages looks the same as a missing one.
        if( list == null || list.Count == 0 )
        {
            DebugUtil.LogError( "MessageData is no such category" );
            return;
        }
        
        // The category header is logged before the body, and the body goes out as a single
        // combined log entry.
        DebugUtil.LogWarning( "MessageData category " + nCategory );
        
        for( int i = 0; i < list.Count; ++i )
        {
            appendMessageData( list[i], sb );
        }
        
        DebugUtil.Log( sb );
        DebugUtil.LogWarning( "end data" );
    }
    
    public static void dumpMessageData( int nCategory, int nMessageId )
    {
        StringBuilder sb = new StringBuilder();
        
        // A null result means no message exists for this category and ID pair.
        MessageBase message = MessageData.getMessageData( nCategory, nMessageId );
        
        if( message == null )
        {
            DebugUtil.LogError( "Message Data Not Found" );
            return;
        }
        
        appendMessageData( message, sb );
        
        // Here the header is built after the body but still logged before it.
        DebugUtil.LogWarning( "MessageData Category:" + nCategory + " MessageID:" + nMessageId );
        
        DebugUtil.Log( sb );
        DebugUtil.LogWarning( "end data" );
    }
    
    public static void dumpMessageGroup( int nCategory, int nGroupId )
    {
        StringBuilder sb = new StringBuilder();
        
        List<MessageBase> li = MessageData.getMessageByGroup(nCategory, nGroupId );
        
        // A count of zero or less is treated the same as a null result.
        if( li == null || li.Count <= 0 )
        {
            DebugUtil.LogError( "Message Data Not Found" );
            return;
        }
        
        for( int i = 0; i < li.Count; ++i )
        {
            appendMessageData( li[i], sb );
        }
        
        DebugUtil.LogWarning( "MessageData Category:" + nCategory + " GroupID:" + nGroupId );
        
        DebugUtil.Log( sb );
        DebugUtil.LogWarning( "end data" );
    }
    
    /// <summary>
    /// Appends one message as five labelled lines plus a blank line, so several messages in one
    /// builder stay visually separated.
    /// </summary>
    private static void appendMessageData( MessageBase mes, StringBuilder sb )
    {
        sb.Append(  
                "メッセージID:" + mes.nMessageId +  
                "\nグループID:" + mes.nGroupId +  
                "\n英語:" + mes.textEng +  
                "\n日本語:" + mes.textJpn + 
                "\n順番:" + mes.nOrderId + "\n\n" );
    }
    
    #endregion static function
    //--------------------------------------------------------------
}
