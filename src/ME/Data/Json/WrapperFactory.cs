/*
 * Delegate taking no arguments and returning an IJsonWrapper.
 */
using LitJson;
namespace ME.Data.Json
{
    public delegate IJsonWrapper WrapperFactory();
}
