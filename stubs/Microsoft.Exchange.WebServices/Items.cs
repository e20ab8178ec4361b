// Stand-in for the Exchange Web Services client (Microsoft.Exchange.WebServices.Data, not served): the messages.
// An EmailMessage is written with MimeKit as a MIME .eml file: SendAndSaveCopy into the mail-drop folder,
// Save into its Drafts subfolder. Subject, body (HTML or text), To recipients, file attachments, and each
// extended property as a header "X-<name>". Items read back from .eml files give Subject, Body,
// DateTimeReceived and, after Load, their attachments (an attached message as an ItemAttachment).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MimeKit;

namespace Microsoft.Exchange.WebServices.Data
{
    public enum BodyType { HTML, Text }

    public class MessageBody
    {
        public MessageBody() { BodyType = BodyType.HTML; }
        public MessageBody(BodyType bodyType, string text) { BodyType = bodyType; Text = text; }
        public BodyType BodyType { get; set; }
        public string Text { get; set; }
        public static implicit operator MessageBody(string textBody) { return new MessageBody(BodyType.HTML, textBody); }
        public override string ToString() { return Text; }
    }

    public class Item
    {
        internal readonly ExchangeService Service;
        internal string FilePath;
        internal readonly Dictionary<string, string> ExtendedProperties = new Dictionary<string, string>();

        internal Item(ExchangeService service) { Service = service; Attachments = new AttachmentCollection(); }

        /// <summary>An item stored as a .eml file; its attachments come with Load.</summary>
        internal Item(ExchangeService service, string path) : this(service)
        {
            FilePath = path;
            Read(MimeMessage.Load(path), false);
        }

        public string Subject { get; set; }
        public MessageBody Body { get; set; }
        public DateTime DateTimeReceived { get; private set; }
        public AttachmentCollection Attachments { get; private set; }

        public void Load()
        {
            // A message that was never written has no file, so Load does nothing here, while the
            // library throws for an item that has no Id yet.
            if (FilePath != null) Read(MimeMessage.Load(FilePath), true);
        }

        /// <summary>Moves the .eml file into the folder and returns the item there.</summary>
        public Item Move(WellKnownFolderName destinationFolderName)
        {
            if (FilePath == null) throw new InvalidOperationException("This item is not stored in a folder.");
            string target = Path.Combine(Service.PathOf(destinationFolderName), Path.GetFileName(FilePath));
            File.Move(FilePath, target);
            return new Item(Service, target);
        }

        internal object ValueOf(PropertyDefinitionBase property)
        {
            if (property == ItemSchema.Subject) return Subject;
            if (property == ItemSchema.Body) return Body == null ? null : Body.Text;
            if (property == ItemSchema.DateTimeReceived) return DateTimeReceived;
            string value;
            return ExtendedProperties.TryGetValue(property.Name, out value) ? value : null;
        }

        internal virtual void Read(MimeMessage message, bool withAttachments)
        {
            Subject = message.Subject;
            Body = message.HtmlBody != null ? new MessageBody(BodyType.HTML, message.HtmlBody) : new MessageBody(BodyType.Text, message.TextBody ?? "");
            DateTimeReceived = message.Date == DateTimeOffset.MinValue && FilePath != null ? File.GetLastWriteTime(FilePath) : message.Date.LocalDateTime;
            ExtendedProperties.Clear();
            foreach (Header h in message.Headers.Where(h => h.Field.StartsWith("X-", StringComparison.OrdinalIgnoreCase)))
                ExtendedProperties[h.Field.Substring(2)] = h.Value;
            Attachments.Clear();
            if (withAttachments)
                foreach (MimeEntity entity in message.Attachments)
                    Attachments.Add(Attachment.From(Service, entity));
        }
    }

    public class EmailMessage : Item
    {
        public EmailMessage(ExchangeService service) : base(service) { ToRecipients = new EmailAddressCollection(); }

        internal EmailMessage(ExchangeService service, MimeMessage message) : base(service)
        {
            ToRecipients = new EmailAddressCollection();
            Read(message, true);
        }

        public EmailAddressCollection ToRecipients { get; private set; }

        public void SetExtendedProperty(ExtendedPropertyDefinition extendedPropertyDefinition, object value)
        {
            // The value is kept only as a string and is written as an "X-" header, while the
            // library keeps the typed value as a property of the item.
            ExtendedProperties[extendedPropertyDefinition.Name] = Convert.ToString(value);
        }

        /// <summary>Sends: writes the message into the mail-drop folder.</summary>
        public void SendAndSaveCopy()
        {
            if (ToRecipients.Count == 0) throw new InvalidOperationException("At least one recipient is required.");
            // Only one file is written, into the mail-drop folder, while the library also saves a
            // copy in Sent Items.
            Write(Service.PathOf(WellKnownFolderName.MsgFolderRoot));
        }

        /// <summary>Saves the message as a draft, in the Drafts subfolder.</summary>
        public void Save()
        {
            Write(Service.PathOf(WellKnownFolderName.Drafts));
        }

        internal override void Read(MimeMessage message, bool withAttachments)
        {
            base.Read(message, withAttachments);
            ToRecipients.Clear();
            foreach (MailboxAddress to in message.To.Mailboxes) ToRecipients.Add(to.Address);
        }

        private void Write(string folder)
        {
            MimeMessage message = new MimeMessage();
            WebCredentials web = Service.Credentials as WebCredentials;
            if (web != null && !string.IsNullOrEmpty(web.Username)) message.From.Add(MailboxAddress.Parse(web.Username));
            foreach (string address in ToRecipients) message.To.Add(MailboxAddress.Parse(address));
            message.Subject = Subject ?? "";
            message.Date = DateTimeOffset.Now;
            foreach (KeyValuePair<string, string> p in ExtendedProperties) message.Headers.Add("X-" + p.Key, p.Value);

            BodyBuilder builder = new BodyBuilder();
            if (Body != null && Body.BodyType == BodyType.HTML) builder.HtmlBody = Body.Text;
            else if (Body != null) builder.TextBody = Body.Text;
            foreach (FileAttachment a in Attachments.OfType<FileAttachment>())
                ((MimePart)builder.Attachments.Add(a.Name, a.Content, ContentType.Parse(a.ContentType))).ContentTransferEncoding = ContentEncoding.Base64;
            message.Body = builder.ToMessageBody();

            string path = Path.Combine(folder, DateTime.UtcNow.ToString("yyyyMMddHHmmssfff") + "-" + Guid.NewGuid().ToString("N") + ".eml");
            message.WriteTo(path);
            FilePath = path;
        }
    }

    public class EmailAddressCollection : IEnumerable<string>
    {
        private readonly List<string> addresses = new List<string>();
        public int Count { get { return addresses.Count; } }
        public void Add(string smtpAddress) { addresses.Add(smtpAddress); }
        internal void Clear() { addresses.Clear(); }
        public IEnumerator<string> GetEnumerator() { return addresses.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class AttachmentCollection : IEnumerable<Attachment>
    {
        private readonly List<Attachment> attachments = new List<Attachment>();

        public FileAttachment AddFileAttachment(string name, byte[] content)
        {
            FileAttachment a = new FileAttachment { Name = name, ContentType = MimeTypes.GetMimeType(name), Content = content };
            attachments.Add(a);
            return a;
        }

        public int Count { get { return attachments.Count; } }
        internal void Add(Attachment attachment) { attachments.Add(attachment); }
        internal void Clear() { attachments.Clear(); }
        public IEnumerator<Attachment> GetEnumerator() { return attachments.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public abstract class Attachment
    {
        public string Name { get; internal set; }
        public string ContentType { get; internal set; }

        /// <summary>
        /// Does nothing here, because file content is already read with the item's Load, while the
        /// library fetches an attachment's content only when this Load is called.
        /// </summary>
        public virtual void Load() { }

        internal static Attachment From(ExchangeService service, MimeEntity entity)
        {
            MessagePart part = entity as MessagePart;
            if (part != null)
                return new ItemAttachment(service, part.Message)
                {
                    Name = entity.ContentDisposition != null && entity.ContentDisposition.FileName != null ? entity.ContentDisposition.FileName : part.Message.Subject,
                    ContentType = part.ContentType.MimeType
                };
            MimePart mime = (MimePart)entity;
            using (MemoryStream content = new MemoryStream())
            {
                if (mime.Content != null) mime.Content.DecodeTo(content);
                return new FileAttachment { Name = mime.FileName, ContentType = mime.ContentType.MimeType, Content = content.ToArray() };
            }
        }
    }

    public class FileAttachment : Attachment
    {
        public byte[] Content { get; internal set; }
    }

    /// <summary>An attached message; its Item is there after Load.</summary>
    public class ItemAttachment : Attachment
    {
        private readonly ExchangeService service;
        private readonly MimeMessage message;

        internal ItemAttachment(ExchangeService service, MimeMessage message) { this.service = service; this.message = message; }

        public Item Item { get; private set; }

        public override void Load() { Item = new EmailMessage(service, message); }
    }
}
