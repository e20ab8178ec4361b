// Stand-in for the Azure Cosmos DB (DocumentDB SQL API) gateway, for local runs and tests of
// TalsaTo.DocumentDB. Node.js, standard library only, data kept in memory.
// It serves what the Microsoft.Azure.DocumentDB.Core client sends for the controllers' calls:
// the account read, databases and collections (create, read, list, query), partition key ranges,
// documents (create, read, replace, delete), the gateway query plan and SQL queries with
// parameters over nested paths, projections with AS, SELECT alias, and ORDER BY.
// Usage: node stubs/CosmosDB/cosmosdb-standin.js [port]   (default 8081, env COSMOS_PORT; binds 127.0.0.1)
'use strict';
const http = require('http');

const port = Number(process.argv[2] || process.env.COSMOS_PORT || 8081);
const host = '127.0.0.1';
const endpoint = `http://${host}:${port}/`;

// ---- storage --------------------------------------------------------------------------------
const databases = []; // {res, colls: [{res, docs: []}]}
let dbSeq = 0;
let docSeq = 0;

function rid(bytes) { return Buffer.from(bytes).toString('base64').replace(/\//g, '-'); }
function now() { return Math.floor(Date.now() / 1000); }
function etag() { return '"' + require('crypto').randomBytes(8).toString('hex') + '"'; }

function findBy(list, key) {
  return list.find(x => x.res.id === key) || list.find(x => x.res._rid === key);
}

// ---- SQL ------------------------------------------------------------------------------------
function tokenize(text) {
  const toks = [];
  let i = 0;
  while (i < text.length) {
    const ch = text[i];
    if (/\s/.test(ch)) { i++; continue; }
    if (ch === '"' || ch === "'") {
      let s = ''; i++;
      while (i < text.length && text[i] !== ch) {
        if (text[i] === '\\') { i++; const e = text[i]; s += e === 'n' ? '\n' : e === 't' ? '\t' : e; }
        else s += text[i];
        i++;
      }
      i++; toks.push({ t: 'str', v: s }); continue;
    }
    const num = /^\d+(\.\d+)?([eE][+-]?\d+)?/.exec(text.slice(i));
    if (num) { toks.push({ t: 'num', v: Number(num[0]) }); i += num[0].length; continue; }
    const id = /^[@A-Za-z_$][A-Za-z0-9_$]*/.exec(text.slice(i));
    if (id) { toks.push({ t: id[0][0] === '@' ? 'param' : 'id', v: id[0] }); i += id[0].length; continue; }
    const op = /^(!=|<>|<=|>=|=|<|>|\(|\)|\[|\]|\.|,|\*|-)/.exec(text.slice(i));
    if (op) { toks.push({ t: 'op', v: op[0] }); i += op[0].length; continue; }
    throw new Error(`Syntax error at '${text.slice(i, i + 10)}'`);
  }
  return toks;
}

function parse(text) {
  const toks = tokenize(text);
  let p = 0;
  const peek = () => toks[p];
  const isKw = (k) => peek() && peek().t === 'id' && peek().v.toUpperCase() === k;
  const isOp = (o) => peek() && peek().t === 'op' && peek().v === o;
  const kw = (k) => { if (!isKw(k)) throw new Error(`Expected ${k}`); p++; };
  const op = (o) => { if (!isOp(o)) throw new Error(`Expected '${o}'`); p++; };
  const reserved = ['SELECT', 'FROM', 'WHERE', 'ORDER', 'BY', 'AND', 'OR', 'NOT', 'AS', 'ASC', 'DESC', 'VALUE', 'TOP'];

  function primary() {
    const t = peek();
    if (!t) throw new Error('Unexpected end of query');
    let e;
    if (t.t === 'op' && t.v === '(') { p++; e = orExpr(); op(')'); }
    else if (t.t === 'op' && t.v === '-') { p++; const n = primary(); e = { k: 'neg', e: n }; }
    else if (t.t === 'str' || t.t === 'num') { p++; e = { k: 'lit', v: t.v }; }
    else if (t.t === 'param') { p++; e = { k: 'param', n: t.v }; }
    else if (t.t === 'id' && /^(true|false|null|undefined)$/i.test(t.v)) {
      p++; const v = t.v.toLowerCase();
      e = { k: 'lit', v: v === 'true' ? true : v === 'false' ? false : v === 'null' ? null : undefined };
    }
    else if (t.t === 'id' && !reserved.includes(t.v.toUpperCase())) { p++; e = { k: 'ref', n: t.v }; }
    else throw new Error(`Unexpected '${t.v}'`);
    for (;;) {
      if (isOp('.')) { p++; const n = peek(); if (!n || n.t !== 'id') throw new Error('Expected property name'); p++; e = { k: 'prop', o: e, n: n.v }; }
      else if (isOp('[')) { p++; const ix = orExpr(); op(']'); e = { k: 'index', o: e, i: ix }; }
      else return e;
    }
  }
  function notExpr() { if (isKw('NOT')) { p++; return { k: 'not', e: notExpr() }; } return cmpExpr(); }
  function cmpExpr() {
    const l = primary();
    const t = peek();
    if (t && t.t === 'op' && ['=', '!=', '<>', '<', '>', '<=', '>='].includes(t.v)) { p++; return { k: 'cmp', op: t.v, l, r: primary() }; }
    return l;
  }
  function andExpr() { let l = notExpr(); while (isKw('AND')) { p++; l = { k: 'and', l, r: notExpr() }; } return l; }
  function orExpr() { let l = andExpr(); while (isKw('OR')) { p++; l = { k: 'or', l, r: andExpr() }; } return l; }

  const q = { select: null, value: false, top: null, alias: null, where: null, orderBy: [] };
  kw('SELECT');
  if (isKw('TOP')) { p++; q.top = peek().v; p++; }
  if (isKw('VALUE')) { p++; q.value = true; q.select = [{ e: orExpr() }]; }
  else if (isOp('*')) { p++; q.select = '*'; }
  else {
    q.select = [];
    do {
      if (q.select.length) op(',');
      const e = orExpr();
      let name = null;
      if (isKw('AS')) { p++; name = peek().v; p++; }
      else if (peek() && peek().t === 'id' && !reserved.includes(peek().v.toUpperCase())) { name = peek().v; p++; }
      q.select.push({ e, name });
    } while (isOp(','));
  }
  kw('FROM');
  const src = peek(); if (!src || src.t !== 'id') throw new Error('Expected collection name'); p++;
  q.alias = src.v;
  if (isKw('AS')) p++;
  if (peek() && peek().t === 'id' && !reserved.includes(peek().v.toUpperCase())) { q.alias = peek().v; p++; }
  if (isKw('WHERE')) { p++; q.where = orExpr(); }
  if (isKw('ORDER')) {
    p++; kw('BY');
    do {
      if (q.orderBy.length) op(',');
      const e = orExpr(); let desc = false;
      if (isKw('ASC')) p++; else if (isKw('DESC')) { p++; desc = true; }
      q.orderBy.push({ e, desc });
    } while (isOp(','));
  }
  if (p < toks.length) throw new Error(`Unexpected '${toks[p].v}'`);
  return q;
}

function typeRank(v) {
  if (v === undefined) return 0; if (v === null) return 1; if (typeof v === 'boolean') return 2;
  if (typeof v === 'number') return 3; if (typeof v === 'string') return 4; if (Array.isArray(v)) return 5; return 6;
}
function compare(a, b) { // for ORDER BY
  const ra = typeRank(a), rb = typeRank(b);
  if (ra !== rb) return ra - rb;
  if (ra === 2 || ra === 3 || ra === 4) return a < b ? -1 : a > b ? 1 : 0;
  return 0;
}
function deepEqual(a, b) { return JSON.stringify(a) === JSON.stringify(b); }

function evaluate(e, env) {
  switch (e.k) {
    case 'lit': return e.v;
    case 'param':
      if (!(e.n in env.params)) throw new Error(`Parameter ${e.n} is not defined`);
      return env.params[e.n];
    case 'ref':
      if (e.n !== env.alias) throw new Error(`Identifier '${e.n}' could not be resolved`);
      return env.doc;
    case 'prop': { const o = evaluate(e.o, env); return o !== null && typeof o === 'object' && !Array.isArray(o) && Object.prototype.hasOwnProperty.call(o, e.n) ? o[e.n] : undefined; }
    case 'index': {
      const o = evaluate(e.o, env), i = evaluate(e.i, env);
      if (o === null || typeof o !== 'object') return undefined;
      if (Array.isArray(o)) return typeof i === 'number' ? o[i] : undefined;
      return typeof i === 'string' && Object.prototype.hasOwnProperty.call(o, i) ? o[i] : undefined;
    }
    case 'neg': { const v = evaluate(e.e, env); return typeof v === 'number' ? -v : undefined; }
    case 'not': { const v = evaluate(e.e, env); return typeof v === 'boolean' ? !v : undefined; }
    case 'and': {
      const l = evaluate(e.l, env), r = evaluate(e.r, env);
      if (l === false || r === false) return false;
      return l === true && r === true ? true : undefined;
    }
    case 'or': {
      const l = evaluate(e.l, env), r = evaluate(e.r, env);
      if (l === true || r === true) return true;
      return l === false && r === false ? false : undefined;
    }
    case 'cmp': {
      const l = evaluate(e.l, env), r = evaluate(e.r, env);
      if (l === undefined || r === undefined) return undefined;
      if (e.op === '=') return typeRank(l) === typeRank(r) ? deepEqual(l, r) : false;
      if (e.op === '!=' || e.op === '<>') return typeRank(l) === typeRank(r) ? !deepEqual(l, r) : true;
      // ordering comparisons only between numbers, strings or booleans of the same type
      if (typeRank(l) !== typeRank(r) || ![1, 2, 3, 4].includes(typeRank(l))) return undefined;
      switch (e.op) { case '<': return l < r; case '>': return l > r; case '<=': return l <= r; default: return l >= r; }
    }
  }
  throw new Error('Unsupported expression');
}

function outputName(e, pos) {
  if (e.k === 'prop') return e.n;
  if (e.k === 'ref') return e.n;
  if (e.k === 'index' && e.i.k === 'lit' && typeof e.i.v === 'string') return e.i.v;
  return '$' + pos;
}

function runQuery(text, parameters, items) {
  const q = parse(text);
  const params = {};
  for (const prm of parameters || []) params[prm.name] = prm.value;
  let rows = items.filter(doc => !q.where || evaluate(q.where, { alias: q.alias, doc, params }) === true);
  if (q.orderBy.length) {
    rows = rows.map(doc => ({ doc, keys: q.orderBy.map(o => evaluate(o.e, { alias: q.alias, doc, params })) }))
      .filter(r => r.keys.every(k => k !== undefined))
      .sort((a, b) => {
        for (let i = 0; i < q.orderBy.length; i++) {
          const c = compare(a.keys[i], b.keys[i]);
          if (c) return q.orderBy[i].desc ? -c : c;
        }
        return 0;
      }).map(r => r.doc);
  }
  if (q.top !== null) rows = rows.slice(0, q.top);
  return rows.map(doc => {
    if (q.select === '*') return doc;
    const env = { alias: q.alias, doc, params };
    if (q.value) return evaluate(q.select[0].e, env);
    const out = {};
    q.select.forEach((s, i) => {
      const v = evaluate(s.e, env);
      if (v !== undefined) out[s.name || outputName(s.e, i + 1)] = v;
    });
    return out;
  }).filter(v => v !== undefined);
}

// ---- HTTP -----------------------------------------------------------------------------------
class HttpError extends Error { constructor(status, code, message) { super(message); this.status = status; this.code = code; } }

function send(res, status, body, extra) {
  const text = body === undefined ? '' : JSON.stringify(body);
  res.writeHead(status, Object.assign({
    'Content-Type': 'application/json',
    'Content-Length': Buffer.byteLength(text),
    'x-ms-request-charge': '1',
    'x-ms-activity-id': res.activityId || '00000000-0000-0000-0000-000000000000',
    'x-ms-alt-content-path': res.altPath || '',
  }, extra || {}));
  res.end(text);
}

function account() {
  const loc = [{ name: 'local', databaseAccountEndpoint: endpoint }];
  return {
    id: 'localhost', _rid: 'localhost', _self: '', _etag: null, media: '//media/', addresses: '//addresses/', _dbs: '//dbs/',
    writableLocations: loc, readableLocations: loc, enableMultipleWriteLocations: false,
    userReplicationPolicy: { asyncReplication: false, minReplicaSetSize: 1, maxReplicasetSize: 4 },
    userConsistencyPolicy: { defaultConsistencyLevel: 'Session' },
    systemReplicationPolicy: { minReplicaSetSize: 1, maxReplicasetSize: 4 },
    readPolicy: { primaryReadCoefficient: 1, secondaryReadCoefficient: 1 },
    queryEngineConfiguration: JSON.stringify({ maxSqlQueryInputLength: 262144, maxJoinsPerSqlQuery: 5, maxLogicalAndPerSqlQuery: 500, maxLogicalOrPerSqlQuery: 500, maxUdfRefPerSqlQuery: 10, maxInExpressionItemsCount: 16000, queryMaxInMemorySortDocumentCount: 500, maxQueryRequestTimeoutFraction: 0.9, sqlAllowNonFiniteNumbers: false, sqlAllowAggregateFunctions: true, sqlAllowSubQuery: true, sqlAllowScalarSubQuery: true, allowNewKeywords: true, sqlAllowLike: true, sqlAllowGroupByClause: true, maxSpatialQueryCells: 12, spatialMaxGeometryPointCount: 256, sqlAllowTop: true, enableSpatialIndexing: true }),
  };
}

function queryPlan() {
  return {
    partitionedQueryExecutionInfoVersion: 2,
    queryInfo: {
      distinctType: 'None', top: null, offset: null, limit: null, orderBy: [], orderByExpressions: [],
      groupByExpressions: [], groupByAliases: [], aggregates: [], groupByAliasToAggregateType: {},
      rewrittenQuery: '', hasSelectValue: false,
    },
    queryRanges: [{ min: '', max: 'FF', isMinInclusive: true, isMaxInclusive: false }],
  };
}

function handle(req, res, body) {
  const url = new URL(req.url, endpoint);
  const seg = url.pathname.split('/').filter(s => s).map(decodeURIComponent);
  const isQuery = /true/i.test(req.headers['x-ms-documentdb-isquery'] || '') || /query\+json/.test(req.headers['content-type'] || '');
  const isPlan = /true/i.test(req.headers['x-ms-cosmos-is-query-plan-request'] || '');
  const json = () => { try { return JSON.parse(body || '{}'); } catch (e) { throw new HttpError(400, 'BadRequest', 'Request body is not valid JSON'); } };
  const m = req.method;

  if (seg.length === 0 && m === 'GET') return send(res, 200, account());
  if (seg[0] !== 'dbs') throw new HttpError(404, 'NotFound', 'Resource Not Found');

  // feed or query over a list of resources
  const feed = (list, prop, ownerRid, isDocs) => {
    if (m === 'GET') return send(res, 200, { _rid: ownerRid, [prop]: list, _count: list.length }, { 'x-ms-item-count': String(list.length) });
    if (m === 'POST' && isQuery) {
      if (isPlan) return send(res, 200, queryPlan());
      const q = json();
      let rows;
      try { rows = runQuery(q.query, q.parameters, list); }
      catch (e) { throw new HttpError(400, 'BadRequest', e.message); }
      return send(res, 200, { _rid: ownerRid, [prop]: rows, _count: rows.length }, { 'x-ms-item-count': String(rows.length) });
    }
    return null;
  };
  const stamp = (r, self) => Object.assign(r, { _self: self, _etag: etag(), _ts: now() });

  // /dbs
  if (seg.length === 1) {
    const r = feed(databases.map(d => d.res), 'Databases', '');
    if (r !== null) return;
    if (m === 'POST') {
      const b = json();
      if (!b.id) throw new HttpError(400, 'BadRequest', 'id is required');
      if (databases.some(d => d.res.id === b.id)) throw new HttpError(409, 'Conflict', 'Resource with specified id or name already exists.');
      const dbRid = rid([0x80 | (++dbSeq >> 8 & 0x7f), dbSeq & 0xff, 1, 0]);
      const d = { res: stamp({ id: b.id, _rid: dbRid, _colls: 'colls/', _users: 'users/' }, `dbs/${dbRid}/`), colls: [], seq: 0 };
      databases.push(d);
      return send(res, 201, d.res, { etag: d.res._etag });
    }
  }
  const db = findBy(databases, seg[1]);
  if (!db) throw new HttpError(404, 'NotFound', 'Owner resource does not exist');
  res.altPath = `dbs/${db.res.id}`;
  if (seg.length === 2) {
    if (m === 'GET') return send(res, 200, db.res, { etag: db.res._etag });
    if (m === 'DELETE') { databases.splice(databases.indexOf(db), 1); return send(res, 204); }
  }
  if (seg[2] !== 'colls') throw new HttpError(404, 'NotFound', 'Resource Not Found');

  // /dbs/{db}/colls
  if (seg.length === 3) {
    const r = feed(db.colls.map(c => c.res), 'DocumentCollections', db.res._rid);
    if (r !== null) return;
    if (m === 'POST') {
      const b = json();
      if (!b.id) throw new HttpError(400, 'BadRequest', 'id is required');
      if (db.colls.some(c => c.res.id === b.id)) throw new HttpError(409, 'Conflict', 'Resource with specified id or name already exists.');
      const n = ++db.seq;
      const collRid = rid([...Buffer.from(db.res._rid.replace(/-/g, '/'), 'base64'), 0x80, 0, 0, n]);
      const c = {
        res: stamp({
          id: b.id, _rid: collRid,
          indexingPolicy: b.indexingPolicy || { indexingMode: 'consistent', automatic: true, includedPaths: [{ path: '/*' }], excludedPaths: [] },
          _docs: 'docs/', _sprocs: 'sprocs/', _triggers: 'triggers/', _udfs: 'udfs/', _conflicts: 'conflicts/',
        }, `dbs/${db.res._rid}/colls/${collRid}/`),
        docs: [],
      };
      db.colls.push(c);
      return send(res, 201, c.res, { etag: c.res._etag });
    }
  }
  const coll = findBy(db.colls, seg[3] || '');
  if (!coll) throw new HttpError(404, 'NotFound', 'Owner resource does not exist');
  const collSelf = coll.res._self;
  res.altPath = `dbs/${db.res.id}/colls/${coll.res.id}`;
  if (seg.length === 4) {
    if (m === 'GET') return send(res, 200, coll.res, { etag: coll.res._etag });
    if (m === 'DELETE') { db.colls.splice(db.colls.indexOf(coll), 1); return send(res, 204); }
  }
  if (seg[4] === 'pkranges' && seg.length === 5 && m === 'GET') {
    const tag = '"pkranges-1"';
    if (req.headers['if-none-match'] === tag) return send(res, 304, undefined, { etag: tag });
    const range = { id: '0', _rid: coll.res._rid, _self: collSelf + 'pkranges/0/', _etag: tag, _ts: coll.res._ts, minInclusive: '', maxExclusive: 'FF', ridPrefix: 0, throughputFraction: 1, status: 'online', parents: [] };
    return send(res, 200, { _rid: coll.res._rid, PartitionKeyRanges: [range], _count: 1 }, { etag: tag, 'x-ms-item-count': '1' });
  }
  if (seg[4] !== 'docs') throw new HttpError(404, 'NotFound', 'Resource Not Found');

  // /dbs/{db}/colls/{coll}/docs
  if (seg.length === 5) {
    const r = feed(coll.docs, 'Documents', coll.res._rid, true);
    if (r !== null) return;
    if (m === 'POST') {
      const b = json();
      if (typeof b.id !== 'string' || !b.id) throw new HttpError(400, 'BadRequest', 'The input content is invalid because the required properties - \'id; \' - are missing');
      const existing = coll.docs.find(d => d.id === b.id);
      const upsert = /true/i.test(req.headers['x-ms-documentdb-is-upsert'] || '');
      if (existing && !upsert) throw new HttpError(409, 'Conflict', 'Resource with specified id or name already exists.');
      let docRid;
      if (existing) { docRid = existing._rid; coll.docs.splice(coll.docs.indexOf(existing), 1); }
      else {
        const n = ++docSeq, bytes = Buffer.alloc(8); bytes.writeUInt32LE(n, 0);
        docRid = rid([...Buffer.from(coll.res._rid.replace(/-/g, '/'), 'base64'), ...bytes]);
      }
      const doc = stamp(Object.assign({}, b, { _rid: docRid }), `${collSelf}docs/${docRid}/`);
      doc._attachments = 'attachments/';
      coll.docs.push(doc);
      return send(res, existing ? 200 : 201, doc, { etag: doc._etag });
    }
  }
  if (seg.length === 6) {
    const doc = coll.docs.find(d => d.id === seg[5]) || coll.docs.find(d => d._rid === seg[5]);
    if (!doc) throw new HttpError(404, 'NotFound', 'Resource Not Found');
    if (m === 'GET') return send(res, 200, doc, { etag: doc._etag });
    if (m === 'DELETE') { coll.docs.splice(coll.docs.indexOf(doc), 1); return send(res, 204); }
    if (m === 'PUT') {
      const b = json();
      if (typeof b.id !== 'string' || !b.id) throw new HttpError(400, 'BadRequest', 'id is required');
      if (b.id !== doc.id && coll.docs.some(d => d.id === b.id)) throw new HttpError(409, 'Conflict', 'Resource with specified id or name already exists.');
      const next = stamp(Object.assign({}, b, { _rid: doc._rid, _attachments: 'attachments/' }), doc._self);
      coll.docs[coll.docs.indexOf(doc)] = next;
      return send(res, 200, next, { etag: next._etag });
    }
  }
  throw new HttpError(m === 'GET' || m === 'PUT' || m === 'DELETE' || m === 'POST' ? 404 : 405, 'NotFound', 'Resource Not Found');
}

const server = http.createServer((req, res) => {
  const chunks = [];
  res.activityId = req.headers['x-ms-activity-id'];
  req.on('data', c => chunks.push(c));
  req.on('end', () => {
    const body = Buffer.concat(chunks).toString('utf8');
    try { handle(req, res, body); }
    catch (e) {
      if (e instanceof HttpError) send(res, e.status, { code: e.code, message: e.message });
      else send(res, 500, { code: 'InternalServerError', message: String(e && e.stack || e) });
    }
    if (process.env.COSMOS_TRACE) console.error(req.method, req.url, res.statusCode);
  });
});
server.listen(port, host, () => console.error(`cosmosdb stand-in listening on ${endpoint}`));
