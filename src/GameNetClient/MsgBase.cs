using LitJson;

namespace GameNetClient
{
    /// <summary>
    /// A message read from JSON. DeSerialize fills the fields from the object json.
    /// </summary>
    public class MsgBase
    {
        public virtual void DeSerialize(JsonData json)
        {
        }
    }
}
