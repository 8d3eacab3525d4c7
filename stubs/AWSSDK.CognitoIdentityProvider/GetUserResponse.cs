// Stand-in for the unserved AWSSDK.CognitoIdentityProvider: the answer of a Cognito GetUser call, as CognitoUtility reads it.
namespace Amazon.CognitoIdentityProvider.Model;

/// <summary>
/// Answer of a GetUser call: the attributes of the signed-in user.
/// </summary>
public class GetUserResponse
{
    /// <summary>
    /// The user's attributes, each a name and a value.
    /// </summary>
    public List<AttributeType> UserAttributes { get; set; } = [];
}

/// <summary>
/// One attribute of a user: its name and value.
/// </summary>
public class AttributeType
{
    /// <summary>Name of the attribute.</summary>
    public string? Name { get; set; }

    /// <summary>Value of the attribute.</summary>
    public string? Value { get; set; }
}
