using System;
using System.Collections.Generic;
using Draritix.Basics;
using Draritix.Data.Providers;
using Draritix.Data.Providers.DataCache;
using Draritix.Data.Providers.ExactOnline;
using Draritix.Data.Providers.OData;

namespace Draritix.Data;

public partial class DataDictionaryProvider
: GenericServiceDataProvider
{
  private sealed partial class alt
  : global::System.Collections.Generic.IEnumerable<ISparseArray>,
     global::System.Collections.IEnumerable,
     global::System.Collections.Generic.IEnumerator<ISparseArray>,
     global::System.Collections.IEnumerator,
     global::System.IDisposable
  {
    bool global::System.Collections.IEnumerator
    .MoveNext()
    {
      bool completed = false;
      try
      {
        switch(njj)
        {
          case 0:
          njj = -1;
          DatabaseColumnDefinitionCollection fields = objectDefinition?.GetFields(owner, executionOptions,
          sqlExecutionStep);

          global::System.Collections.Generic.IEnumerable<global::System.
          Collections.Generic.KeyValuePair<string, IDataProvider>> providers = manager
          .GetActiveDataContainersWithAliasSortedByPreference(owner,
          executionOptions, sqlExecutionStep)

          .TryWhere(owner, executionOptions, queryObject, fields?
          .GetDatabaseColumnDefinitionByColumnNameUnsafe(owner,
          executionOptions, "PROVIDER_NAME", true), ar => ar.Value.Name)

          .TryWhere(owner, executionOptions, queryObject, fields?
          .GetDatabaseColumnDefinitionByColumnNameUnsafe(owner,
          executionOptions, "PROVIDER_DESCRIPTION", true), ar => ar.Value
          .Description)

          .TryWhere(owner, executionOptions, queryObject, fields?
          .GetDatabaseColumnDefinitionByColumnNameUnsafe(owner,
          executionOptions, "PROVIDER_SHORT_NAME", true), ar => ar.Value
          .ShortName)

          .TryWhere(owner, executionOptions, queryObject, fields?
          .GetDatabaseColumnDefinitionByColumnNameUnsafe(owner,
          executionOptions, "PROVIDER_DATA_CONTAINER_ALIAS", true), ar => ar.Value
          .DataContainerAlias)

          .TryWhere(owner, executionOptions, queryObject, fields?
          .GetDatabaseColumnDefinitionByColumnNameUnsafe(owner,
          executionOptions, "PROVIDER_DATA_CONTAINER_ID", true), ar => ar.Value
          .DataContainerId)

          .TryWhere(owner, executionOptions, queryObject, fields?
          .GetDatabaseColumnDefinitionByColumnNameUnsafe(owner,
          executionOptions, "PROVIDER_INSTANCE_UID", true), ar => ar.Value.ObjectId);

          njt = LicenseUtility
          .AllowAccessToOsProperties(owner, executionOptions);

          nju = providers.GetEnumerator();
          njj = -3;
          break;
          case 1:
          njj = -4;
          break;
          default:
          completed = true;
          return false;
        }

        while(true)
        {
          if(njj == -4)
          {
            if(njw.MoveNext())
            {
              var item = njw.Current;
              var url = item.Key;
              var value2 = item.Value;
              var isMetaObjectPayloadTypeBinary = value2.PayloadType

                == HttpResponseCacheObjectPayloadType.metaObjectBinary;

              var isMetaObjectPayloadTypeText = value2.PayloadType

                == HttpResponseCacheObjectPayloadType.metaObjectText;

              njk=SparseArray.CreateWithPooling(owner, executionOptions, 30
                , sparseArrayPool, ((IBasicProviderInfo)njv).Name
                , ((IBasicProviderInfo)njv).Description
                , ((IBasicProviderInfo)njv).ShortName
                , ((IBasicProviderInfo)njv).DataContainerAlias
                , ((IBasicProviderInfo)njv).DataContainerId
                , ((IBasicProviderInfo)njv).ObjectId
                , url
                , value2.CreationDateUtc
                , value2.Url
                , value2.Method
                , value2.Hits
                , value2.HitsPerHour
                , value2.FirstHitUtc
                , value2.LastHitUtc
                , global::Draritix.Basics.HttpHelper.DictionaryToStringAsUrlQueryString(owner, executionOptions, value2.ResponseHeaders)

                , value2.RequestTextBodyLength
                , value2.ResponseTextBodyLength
                , value2.ResponseBinaryBodyLength
                , value2.RequestTextBodyCompressedLength
                , value2.ResponseTextBodyCompressedLength
                , value2.ResponseBinaryBodyCompressedLength

                , isMetaObjectPayloadTypeText ? value2.GetRequestTextBody(owner
                , executionOptions) : null
                , isMetaObjectPayloadTypeText ? value2.GetResponseTextBody(owner
                , executionOptions
                ) : null, isMetaObjectPayloadTypeBinary ? value2.GetResponseBinaryBody(owner
                , executionOptions
                ) : null

                , value2.RequestTextBodyCompressed
                , value2.ResponseTextBodyCompressed
                , value2.ManagedThreadId
                , value2.TaskId
                , value2.RequestId
                , value2.InboundCorrelationIds
                );

              njj = 1;
              completed = true;
              return true;
            }
            njy();
            njw = null;
            njv = null;
          }

          if(!nju.MoveNext())
          break;

          KeyValuePair<string, IDataProvider> keyValuePair = nju.Current;
          njv = keyValuePair.Value;

          if(!A(owner, executionOptions, njt, njv
            .Name))
          continue;

          string value = keyValuePair.Key;

          bool isServiceProvider = njv.IsServiceProvider;
          IsDefaultProvider(manager, njv);

          njw = njv.HttpMemoryCacheElements.GetEnumerator();
          njj = -4;
        }
        njx();
        nju = null;
        completed = true;
        return false;
      }
      finally
      {
        if(!completed)
        ((global::System.IDisposable)this).Dispose();
      }
    }

    private void njx()
    {
      njj = -1;
      nju?.Dispose();
    }

    private void njy()
    {
      njj = -3;
      njw?.Dispose();
    }

    ISparseArray global::System.Collections.Generic.
    IEnumerator<ISparseArray>.Current
    {
      [global::System.Diagnostics.DebuggerHidden]
      get
      {
        return njk;
      }
    }

    [global::System.Diagnostics.DebuggerHidden]
    void global::System.Collections.IEnumerator.Reset()
    {
      throw new global::System.NotSupportedException();
    }

    object global::System.Collections.IEnumerator.Current
    {
      [global::System.Diagnostics.DebuggerHidden]
      get
      {
        return njk;
      }
    }

    [global::System.Diagnostics.DebuggerHidden]
    global::System.Collections.Generic.IEnumerator<ISparseArray> global::System
    .Collections.Generic.IEnumerable<ISparseArray>.GetEnumerator()
    {
      DataDictionaryProvider.alt iterator;
      if(njj == -2 && njl == Environment.CurrentManagedThreadId)
      {
        njj = 0;
        iterator = this;
      }
      else
      iterator = new DataDictionaryProvider.alt(0);
      iterator.owner = njn;
      iterator.executionOptions = njo;
      iterator.sqlExecutionStep = njp;
      iterator.manager = njq;
      iterator.sparseArrayPool = njs;
      iterator.objectDefinition = njm;
      iterator.queryObject = njr;
      return iterator;
    }

    [global::System.Diagnostics.DebuggerHidden]
    global::System.Collections.IEnumerator global::System.Collections.
    IEnumerable.GetEnumerator()
    {
      return
      ((global::System.Collections.Generic.IEnumerable<ISparseArray>)this)
      .GetEnumerator();
    }
  }

  private sealed class alu
  : global::System.Collections.Generic.IEnumerable<ISparseArray>,
     global::System.Collections.IEnumerable,
     global::System.Collections.Generic.IEnumerator<ISparseArray>,
     global::System.Collections.IEnumerator,
     global::System.IDisposable
  {
    private int state;

    private ISparseArray current;

    private int initialThreadId;

    private ObjectDefinition objectDefinition;

    public ObjectDefinition nkc;

    private global::Draritix.Basics.GlobalState owner;

    public global::Draritix.Basics.GlobalState nkd;

    private global::Draritix.Basics.ExecutionOptions executionOptions;

    public global::Draritix.Basics.ExecutionOptions nke;

    private global::Draritix.Basics.SqlExecutionStep sqlExecutionStep;

    public global::Draritix.Basics.SqlExecutionStep nkf;

    private IProviderManager manager;

    public IProviderManager nkg;

    private QueryObject queryObject;

    public QueryObject nkh;

    private SparseArrayPool sparseArrayPool;

    public SparseArrayPool nki;

    private bool allowAccessToOsProperties;

    private global::System.Collections.Generic.
     IEnumerator<global::System.Collections.Generic.KeyValuePair<string
     , IDataProvider>> providerEnumerator;

    private IDataProvider provider;

    private global::System.Collections.Generic.
    List<DatabaseMessage>.Enumerator messageEnumerator;

    [global::System.Diagnostics.DebuggerHidden]
    public alu(int initialState)
    {
      state = initialState;
      initialThreadId = Environment.CurrentManagedThreadId;
    }

    [global::System.Diagnostics.DebuggerHidden]
    void global::System.IDisposable.Dispose()
    {
      int currentState = state;
      if(currentState == -4 || currentState == -3 || currentState == 1)
      {
        try
        {
          if(currentState == -4 || currentState == 1)
          {
            DisposeMessageEnumerator();
          }
        }
        finally
        {
          DisposeProviderEnumerator();
        }
      }
      providerEnumerator = null;
      provider = null;
      messageEnumerator = default(List<DatabaseMessage>.Enumerator);
      state = -2;
    }

    bool global::System.Collections.IEnumerator.MoveNext()
    {
      bool completed = false;
      try
      {
        switch(state)
        {
          case 0:
          state = -1;
          DatabaseColumnDefinitionCollection fields = objectDefinition?.GetFields(owner, executionOptions,
          sqlExecutionStep);

          global::System.Collections.Generic.IEnumerable<global::System.
          Collections.Generic.KeyValuePair<string, IDataProvider>> providers = manager
         .GetActiveDataContainersWithAliasSortedByPreference(owner,
          executionOptions, sqlExecutionStep)

          .TryWhere(owner, executionOptions, queryObject, fields?
          .GetDatabaseColumnDefinitionByColumnNameUnsafe(owner,
          executionOptions, "PROVIDER_NAME", true), ar => ar.Value.Name)

          .TryWhere(owner, executionOptions, queryObject, fields?
          .GetDatabaseColumnDefinitionByColumnNameUnsafe(owner,
          executionOptions, "PROVIDER_DESCRIPTION", true), ar => ar.Value
          .Description)

          .TryWhere(owner, executionOptions, queryObject, fields?
          .GetDatabaseColumnDefinitionByColumnNameUnsafe(owner,
          executionOptions, "PROVIDER_SHORT_NAME", true), ar => ar.Value
          .ShortName)

          .TryWhere(owner, executionOptions, queryObject, fields?
          .GetDatabaseColumnDefinitionByColumnNameUnsafe(owner,
          executionOptions, "PROVIDER_DATA_CONTAINER_ALIAS", true), ar => ar.Value
          .DataContainerAlias)

          .TryWhere(owner, executionOptions, queryObject, fields?
          .GetDatabaseColumnDefinitionByColumnNameUnsafe(owner,
          executionOptions, "PROVIDER_DATA_CONTAINER_ID", true), ar => ar.Value
          .DataContainerId)

          .TryWhere(owner, executionOptions, queryObject, fields?
          .GetDatabaseColumnDefinitionByColumnNameUnsafe(owner,
          executionOptions, "PROVIDER_INSTANCE_UID", true), ar => ar.Value.ObjectId);

          allowAccessToOsProperties = LicenseUtility
          .AllowAccessToOsProperties(owner, executionOptions);

          providerEnumerator = providers.GetEnumerator();
          state = -3;
          break;
          case 1:
          state = -4;
          break;
          default:
          completed = true;
          return false;
        }

        while(true)
        {
          if(state == -4)
          {
            if(messageEnumerator.MoveNext())
            {
              DatabaseMessage message = messageEnumerator.Current;
              current=SparseArray.CreateWithPooling(owner, executionOptions, 12
                , sparseArrayPool
                , provider.Name
                , provider.Description
                , provider.ShortName
                , provider.DataContainerAlias
                , provider.DataContainerId
                , provider.ObjectId
                , message.DatabaseMessageType.ToString()
                , message.Payload

                , message.SourceName
                , message.ChannelName
                , message.RegistrationUtc

                , message.Uid
                );
              state = 1;
              completed = true;
              return true;
            }
            DisposeMessageEnumerator();
            messageEnumerator = default(List<DatabaseMessage>.Enumerator);
            provider = null;
          }

          if(!providerEnumerator.MoveNext())
          break;

          KeyValuePair<string, IDataProvider> keyValuePair = providerEnumerator.Current;
          provider = keyValuePair.Value;

          if(
          (allowAccessToOsProperties
          ||
          !KnownProviders.IsOsLevelProvider(owner, executionOptions, ((IBasicProviderInfo)provider).Name))
          &&
          A(owner, executionOptions, sqlExecutionStep,
          provider) is not null)
          {
            messageEnumerator = provider.GetDatabaseMessages(owner, executionOptions).GetEnumerator();
            state = -4;
            continue;
          }

          provider = null;
        }
        DisposeProviderEnumerator();
        providerEnumerator = null;
        completed = true;
        return false;
      }
      finally
      {
        if(!completed)
        ((global::System.IDisposable)this).Dispose();
      }
    }

    private void DisposeProviderEnumerator()
    {
      state = -1;
      providerEnumerator?.Dispose();
    }

    private void DisposeMessageEnumerator()
    {
      state = -3;
      messageEnumerator.Dispose();
    }

    ISparseArray global::System.Collections.Generic.
    IEnumerator<ISparseArray>.Current
    {
      [global::System.Diagnostics.DebuggerHidden]
      get
      {
        return current;
      }
    }

    [global::System.Diagnostics.DebuggerHidden]
    void global::System.Collections.IEnumerator.Reset()
    {
      throw new global::System.NotSupportedException();
    }

    [global::System.Diagnostics.DebuggerHidden]
    global::System.Collections.Generic.
    IEnumerator<ISparseArray> global::System
    .Collections.Generic.IEnumerable<ISparseArray>.GetEnumerator()
    {
      DataDictionaryProvider.alu iterator;
      if(state == -2 && initialThreadId == Environment.CurrentManagedThreadId)
      {
        state = 0;
        iterator = this;
      }
      else
      iterator = new DataDictionaryProvider.alu(0);
      iterator.owner = nkd;
      iterator.executionOptions = nke;
      iterator.sqlExecutionStep = nkf;
      iterator.manager = nkg;
      iterator.sparseArrayPool = nki;
      iterator.objectDefinition = nkc;
      iterator.queryObject = nkh;
      return iterator;
    }

    object global::System.Collections.IEnumerator.Current
    {
      [global::System.Diagnostics.DebuggerHidden]
      get
      {
        return current;
      }
    }

    [global::System.Diagnostics.DebuggerHidden]
    global::System.Collections.IEnumerator global::System.Collections.
    IEnumerable.GetEnumerator()
    {
      return
      ((global::System.Collections.Generic.IEnumerable<ISparseArray>)this)
      .GetEnumerator();
    }
  }

  private sealed partial class alv
  : global::System.Collections.Generic.IEnumerable<ISparseArray>,
     global::System.Collections.IEnumerable,
     global::System.Collections.Generic.IEnumerator<ISparseArray>,
     global::System.Collections.IEnumerator,
     global::System.IDisposable
  {
    private int nkp;

    private ISparseArray nkq;

    private int nkr;

    private global::Draritix.Basics.GlobalState owner;

    public global::Draritix.Basics.GlobalState nks;

    private global::Draritix.Basics.ExecutionOptions executionOptions;

    public global::Draritix.Basics.ExecutionOptions nkt;

    private IProviderManager manager;

    public IProviderManager nku;

    private SparseArrayPool sparseArrayPool;

    public SparseArrayPool nkv;

    private global::Draritix.Basics.SqlExecutionStep sqlExecutionStep;

    public global::Draritix.Basics.
    SqlExecutionStep nkw;

    private ObjectDefinition objectDefinition;

    public ObjectDefinition nkx;

    private bool nky;

    private string nkz;

    private string nla;

    private string nlb;

    private bool nlc;

    private Guid? nld;

    private global::System.Collections.Generic.
    IEnumerator<global::System.Collections.Generic.KeyValuePair<string,
    IDataProvider>> nle;

    private IDataProvider nlf;

    private Guid nlg;

    private UserInformation nlh;

    private string nli;

    private string nlj;

    private string nlk;

    private int nll;

    private IHttpFetchAndCacheStatistics nlm;

    private DataCacheProvider nln;

   private ExactOnlineProvider nlo;

    private PartitionInfo nlp;

    private AnsiSqlProviderBase nlq;

    private global::System.Collections.Generic.
    IEnumerator<global::System.Collections.Generic.KeyValuePair<string,
    long>> nlr;

    private AnsiSqlProviderBase nls;

    private JsonProviderFromHttpWithOAuthBase nlt;

    private OAuthToken nlu;

    private string nlv;

    private Partition[] nlw;
        
    [global::System.Diagnostics.DebuggerHidden]
    public alv(int initialState)
    {
      nkp = initialState;
      nkr = Environment.CurrentManagedThreadId;
    }

    [global::System.Diagnostics.DebuggerHidden]
    void global::System.IDisposable.Dispose()
    {
      int currentState = nkp;
      if(currentState == -4 || currentState == -3 || (currentState >= 25 && currentState <= 277))
      {
        try
        {
          if(currentState == -4 || currentState == 174)
          {
            nly();
          }
        }
        finally
        {
          nlx();
        }
      }
      nkz = null;
      nla = null;
      nlb = null;
      nle = null;
      nlf = null;
      nlh = null;
      nli = null;
      nlj = null;
      nlk = null;
      nlm = null;
      nln = null;
      nlo = null;
      nlp = null;
      nlq = null;
      nlr = null;
      nls = null;
      nlt = null;
      nlu = null;
      nlv = null;
      nlw = null;
      nkp = -2;
    }
  }
}
