/*
 * Describes one asset bundle entry: file name, version, MD5 text, CRC, hash and the names of the
 * assets it contains. It is set through whichever of the four constructors matches the data at
 * hand, and ToString renders it as labelled lines.
 */
using System.Text;

public class AssetBundleInfo {

    public int      nCategory;
    public string   sFileName = string.Empty;
    public int      nVersion;
    public string   sMd5 = string.Empty;

    public uint     nCRC;
	public string   sHash = string.Empty;
    public string[] sAssetName;


    public AssetBundleInfo() {
    }

    public AssetBundleInfo(string sFileName, int nVersion)
    {
        this.sFileName = sFileName;
        this.nVersion = nVersion;
    }

    public AssetBundleInfo(string sFileName,int nVersion,string sMd5)
    {
        this.sFileName = sFileName;
        this.nVersion = nVersion;
        this.sMd5 = sMd5;
    }

    /// <summary>
    /// Leaves nVersion at 0 and sMd5 empty, so this form carries only the CRC and hash side.
    /// </summary>
    public AssetBundleInfo(string sFileName, string sHash, uint nCRC, string[] sAssetName ) {
        this.sFileName = sFileName;
        this.sHash = sHash;
        this.nCRC = nCRC;
        this.sAssetName = sAssetName;
    }

    public override string ToString()
    {
        StringBuilder sb = new StringBuilder();

        sb.Append("FileName:" + sFileName + "\n");
        sb.Append("CRC:" + nCRC + "\n");
        sb.Append("Hash:" + sHash + "\n");
        // A null name array prints no asset lines; nCategory, nVersion and sMd5 are never printed.
        if (sAssetName != null)
        {
            foreach(string assetName in sAssetName)
            {
                sb.Append("AssetName:\n" + assetName + "\n");
            }
        }

        return sb.ToString();
    }

} // クラスの終端
