/*
 * Holds a list of ClientKeyValue pairs named answers under tag 2, beside a kHome id preset to
 * kMessageHome_SendSurveyAnswers_S. MessageAnswerSurveyQuestionReq carries a single pair of the
 * same type.
 */
namespace pelvavio.game
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MessageSendSurveyAnswersNoti")]
  [global::System.Xml.Serialization.XmlType(TypeName="MessageSendSurveyAnswersNoti")]
  public class MessageSendSurveyAnswersNoti : global::ProtoBuf.IExtensible
  {
    
    [global::UnityEngine.SerializeField]
    private kHome _id = kHome.kMessageHome_SendSurveyAnswers_S;
    [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.Xml.Serialization.XmlElement("id", Order=1)]
    [global::System.ComponentModel.DefaultValue(kHome.kMessageHome_SendSurveyAnswers_S)]
    public kHome id
    {
      get { return _id; }
      set { _id = value; }
    }
    
    /// <summary>
    /// The list starts empty and every element is written. Decoding into an existing instance adds
    /// to its current answers instead of replacing them.
    /// </summary>
    [global::UnityEngine.SerializeField]
    private global::System.Collections.Generic.List<ClientKeyValue> _answers = new global::System.Collections.Generic.List<ClientKeyValue>();
    [global::ProtoBuf.ProtoMember(2, Name=@"answers", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.Xml.Serialization.XmlElement("answers", Order=2)]
    public global::System.Collections.Generic.List<ClientKeyValue> answers
    {
      get { return _answers; }
      set { _answers = value; }
    }
    /// <summary>
    /// Created lazily to keep unrecognised fields, so they can be written out again.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
