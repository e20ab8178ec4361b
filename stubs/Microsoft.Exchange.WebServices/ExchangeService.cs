// Stand-in for the Exchange Web Services client, Microsoft.Exchange.WebServices.Data (the package is not served):
// only the members ExchangeController calls. The mailbox is a mail-drop folder on this machine, named by the
// appSetting "MailDropFolder" (default <temp>/maildrop). Sending writes each message as a MIME .eml file into
// that folder; its subfolders (Inbox, Drafts, ...) are the mail folders that Folder.Bind, FindFolders,
// FindItems and Item.Move work on. The messages themselves are in Items.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration;
using System.IO;
using System.Linq;

namespace Microsoft.Exchange.WebServices.Data
{
    /// <summary>
    /// Folders are directories under MailDropFolder, and searches over them run in memory:
    /// FindItems turns each .eml file into an Item, keeps those for which SearchFilter.Matches is
    /// true given a lookup from property definition to value, orders them by each OrderBy entry in
    /// turn (the first key, then ties by the next), and keeps the first PageSize. FindFolders does
    /// the same for subdirectories, sorted by full path.
    /// </summary>
    public enum ExchangeVersion { Exchange2013_SP1 }
    public enum WellKnownFolderName { MsgFolderRoot, Inbox, Drafts }
    public enum BasePropertySet { IdOnly, FirstClassProperties }
    public enum ItemTraversal { Shallow }
    public enum SortDirection { Ascending, Descending }
    public enum LogicalOperator { And, Or }
    public enum MapiPropertyType { String }

    public abstract class ExchangeCredentials { }

    public class WebCredentials : ExchangeCredentials
    {
        public WebCredentials(string username, string password) { Username = username; Password = password; }
        public string Username { get; private set; }
        public string Password { get; private set; }
    }

    public class ExchangeService
    {
        public ExchangeService(ExchangeVersion requestedServerVersion)
        {
            RequestedServerVersion = requestedServerVersion;
            string folder = ConfigurationManager.AppSettings["MailDropFolder"];
            MailDropFolder = Path.GetFullPath(string.IsNullOrEmpty(folder) ? Path.Combine(Path.GetTempPath(), "maildrop") : folder);
        }

        public ExchangeVersion RequestedServerVersion { get; private set; }
        public ExchangeCredentials Credentials { get; set; }
        public Uri Url { get; set; }
        /// <summary>The mailbox root: sent messages are written here.</summary>
        public string MailDropFolder { get; private set; }

        internal string PathOf(WellKnownFolderName name)
        {
            string path = name == WellKnownFolderName.MsgFolderRoot ? MailDropFolder : Path.Combine(MailDropFolder, name.ToString());
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>The .eml files directly in the folder that pass the filter, sorted and cut to the view's page size.</summary>
        public FindItemsResults<Item> FindItems(FolderId parentFolderId, SearchFilter searchFilter, ItemView view)
        {
            if (parentFolderId == null) throw new ArgumentNullException("parentFolderId");
            IEnumerable<Item> items = Directory.GetFiles(parentFolderId.Path, "*.eml").Select(f => new Item(this, f));
            if (searchFilter != null) items = items.Where(i => searchFilter.Matches(i.ValueOf));
            IOrderedEnumerable<Item> sorted = null;
            foreach (KeyValuePair<PropertyDefinitionBase, SortDirection> o in view.OrderBy)
            {
                Func<Item, object> key = i => i.ValueOf(o.Key);
                bool desc = o.Value == SortDirection.Descending;
                sorted = sorted == null ? (desc ? items.OrderByDescending(key) : items.OrderBy(key))
                                        : (desc ? sorted.ThenByDescending(key) : sorted.ThenBy(key));
            }
            return new FindItemsResults<Item>((sorted ?? items).Take(view.PageSize));
        }
    }

    public class FolderId
    {
        internal FolderId(string path) { Path = path; }
        internal string Path { get; private set; }
        public override string ToString() { return Path; }
    }

    public class Folder
    {
        private readonly ExchangeService service;

        internal Folder(ExchangeService service, string path)
        {
            this.service = service;
            Id = new FolderId(path);
            DisplayName = System.IO.Path.GetFileName(path.TrimEnd(System.IO.Path.DirectorySeparatorChar));
        }

        public FolderId Id { get; private set; }
        public string DisplayName { get; private set; }

        public static Folder Bind(ExchangeService service, WellKnownFolderName name)
        {
            return new Folder(service, service.PathOf(name));
        }

        /// <summary>The subfolders of this folder whose properties pass the filter, at most the view's page size.</summary>
        public FindFoldersResults FindFolders(SearchFilter searchFilter, FolderView view)
        {
            IEnumerable<Folder> folders = Directory.GetDirectories(Id.Path).OrderBy(d => d).Select(d => new Folder(service, d));
            // The filter can read only DisplayName here: for any other folder property the lookup
            // gives null, which Convert.ToString turns into an empty text, so a substring filter
            // on it matches only an empty search value, whereas EWS evaluates a folder filter on
            // any property on the server.
            if (searchFilter != null)
                folders = folders.Where(f => searchFilter.Matches(p => p == FolderSchema.DisplayName ? f.DisplayName : null));
            return new FindFoldersResults(folders.Take(view.PageSize));
        }
    }

    public class FindItemsResults<T> : IEnumerable<T>
    {
        internal FindItemsResults(IEnumerable<T> items) { Items = new Collection<T>(items.ToList()); }
        public Collection<T> Items { get; private set; }
        public IEnumerator<T> GetEnumerator() { return Items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class FindFoldersResults : IEnumerable<Folder>
    {
        private readonly List<Folder> folders;
        internal FindFoldersResults(IEnumerable<Folder> folders) { this.folders = folders.ToList(); }
        public Collection<Folder> Folders { get { return new Collection<Folder>(folders); } }
        public IEnumerator<Folder> GetEnumerator() { return folders.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public abstract class PropertyDefinitionBase
    {
        protected PropertyDefinitionBase(string name) { Name = name; }
        public string Name { get; private set; }
    }

    public class PropertyDefinition : PropertyDefinitionBase
    {
        internal PropertyDefinition(string name) : base(name) { }
    }

    public class ExtendedPropertyDefinition : PropertyDefinitionBase
    {
        public ExtendedPropertyDefinition(Guid propertySetId, string name, MapiPropertyType mapiType) : base(name)
        {
            PropertySetId = propertySetId;
            MapiType = mapiType;
        }
        public Guid PropertySetId { get; private set; }
        public MapiPropertyType MapiType { get; private set; }
    }

    public static class ItemSchema
    {
        public static readonly PropertyDefinition Subject = new PropertyDefinition("Subject");
        public static readonly PropertyDefinition Body = new PropertyDefinition("Body");
        public static readonly PropertyDefinition DateTimeReceived = new PropertyDefinition("DateTimeReceived");
    }

    public static class FolderSchema
    {
        public static readonly PropertyDefinition DisplayName = new PropertyDefinition("DisplayName");
    }

    public class PropertySet
    {
        public PropertySet(BasePropertySet basePropertySet, params PropertyDefinitionBase[] additionalProperties)
        {
            BasePropertySet = basePropertySet;
            AdditionalProperties = additionalProperties;
        }
        public BasePropertySet BasePropertySet { get; private set; }
        public PropertyDefinitionBase[] AdditionalProperties { get; private set; }
    }

    public class OrderByCollection : IEnumerable<KeyValuePair<PropertyDefinitionBase, SortDirection>>
    {
        private readonly List<KeyValuePair<PropertyDefinitionBase, SortDirection>> list = new List<KeyValuePair<PropertyDefinitionBase, SortDirection>>();
        public void Add(PropertyDefinitionBase propertyDefinition, SortDirection sortDirection)
        {
            list.Add(new KeyValuePair<PropertyDefinitionBase, SortDirection>(propertyDefinition, sortDirection));
        }
        public IEnumerator<KeyValuePair<PropertyDefinitionBase, SortDirection>> GetEnumerator() { return list.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class ItemView
    {
        public ItemView(int pageSize) { PageSize = pageSize; OrderBy = new OrderByCollection(); }
        public int PageSize { get; private set; }
        public PropertySet PropertySet { get; set; }
        public OrderByCollection OrderBy { get; private set; }
        public ItemTraversal Traversal { get; set; }
    }

    public class FolderView
    {
        public FolderView(int pageSize) { PageSize = pageSize; }
        public int PageSize { get; private set; }
    }

    public abstract class SearchFilter
    {
        internal abstract bool Matches(Func<PropertyDefinitionBase, object> valueOf);

        /// <summary>Case-insensitive substring match on one property.</summary>
        public sealed class ContainsSubstring : SearchFilter
        {
            private readonly PropertyDefinitionBase property;
            private readonly string value;
            public ContainsSubstring(PropertyDefinitionBase propertyDefinition, string value) { property = propertyDefinition; this.value = value; }
            internal override bool Matches(Func<PropertyDefinitionBase, object> valueOf)
            {
                string text = Convert.ToString(valueOf(property));
                return text != null && text.IndexOf(value ?? "", StringComparison.OrdinalIgnoreCase) >= 0;
            }
        }

        public sealed class SearchFilterCollection : SearchFilter
        {
            private readonly LogicalOperator op;
            private readonly SearchFilter[] filters;
            public SearchFilterCollection(LogicalOperator logicalOperator, params SearchFilter[] searchFilters) { op = logicalOperator; filters = searchFilters; }
            internal override bool Matches(Func<PropertyDefinitionBase, object> valueOf)
            {
                return op == LogicalOperator.Or ? filters.Any(f => f.Matches(valueOf)) : filters.All(f => f.Matches(valueOf));
            }
        }
    }
}
