/*
 * Holds a kHome id preset to kMessageHome_AnswerSurveyQuestion_C and a single ClientKeyValue named
 * answer, under tags 1 and 2. MessageSendSurveyAnswersNoti carries a list of the same pair type.
 */
namespace pelvavio.game
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MessageAnswerSurveyQuestionReq")]
  [global::System.Xml.Serialization.XmlType(TypeName="MessageAnswerSurveyQuestionReq")]
  public class MessageAnswerSurveyQuestionReq : global::ProtoBuf.IExtensible
  {
    
    /// <summary>
    /// The preset id equals its DefaultValue, so protobuf-net leaves tag 1 out when writing, and a
    /// reader falls back to the same preset from this initializer.
    /// </summary>
    [global::UnityEngine.SerializeField]
    private kHome _id = kHome.kMessageHome_AnswerSurveyQuestion_C;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.Xml.Serialization.XmlElement("id", Order=1)]
    [global::System.ComponentModel.DefaultValue(kHome.kMessageHome_AnswerSurveyQuestion_C)]
    public kHome id
    {
      get { return _id; }
      set { _id = value; }
    }
  
    /// <summary>
    /// Null by default, so unless a caller sets it, no answer field is written.
    /// </summary>
    [global::UnityEngine.SerializeField]
    private ClientKeyValue _answer;
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"answer", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.Xml.Serialization.XmlElement("answer", Order=2)]
    [global::System.ComponentModel.DefaultValue(null)]
    public ClientKeyValue answer
    {
      get { return _answer; }
      set { _answer = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
