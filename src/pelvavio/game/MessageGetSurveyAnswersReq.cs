/*
 * Holds only a kHome id preset to kMessageHome_GetSurveyAnswers_C. MessageSendSurveyAnswersNoti
 * carries an answers list under kMessageHome_SendSurveyAnswers_S.
 */
namespace pelvavio.game
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MessageGetSurveyAnswersReq")]
  [global::System.Xml.Serialization.XmlType(TypeName="MessageGetSurveyAnswersReq")]
  public class MessageGetSurveyAnswersReq : global::ProtoBuf.IExtensible
  {
    
    /// <summary>
    /// This value matches its DefaultValue, so unless it is changed nothing is written for tag 1,
    /// and a reader restores this preset from the initializer.
    /// </summary>
    [global::UnityEngine.SerializeField]
    private kHome _id = kHome.kMessageHome_GetSurveyAnswers_C;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.Xml.Serialization.XmlElement("id", Order=1)]
    [global::System.ComponentModel.DefaultValue(kHome.kMessageHome_GetSurveyAnswers_C)]
    public kHome id
    {
      get { return _id; }
      set { _id = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
