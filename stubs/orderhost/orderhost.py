#!/usr/bin/env python3
"""Stands in for the vendor's order host and web host (AppSettings orderhost and webhost).

The real hosts cannot be had; this small server does their work for the editor:
  get_price.php          GET   pcode vendor subvendor build lang [display] cover covertext corners paper store
                               -> "JobID|<currency> <unit price>", "-1" or "*message" on errors
  get_offline_price.php  POST  the same fields form-urlencoded, plus xml=<base64 order xml>
                               -> "JobID|<currency> <unit price>|<base64 priced order xml>"
                               (display=1 asks the price only: JobID 0, no job is made)
  image.php              POST  multipart field "uploadfile", ?length=&jobid=  -> bytes received
  check_job.php          GET   jobid email lang GUID  -> connect id, once <jobid>-album.xml arrived
  check_offline_job.php  GET   jobid vendor subvendor store email lang GUID -> order id,
                               once <jobid>-document.xml arrived
  log.php                POST  GUID vendor msg  -> appended to <storage>/log.txt
  update/<version>/<vendor>/<file>  GET  served from <storage>/update/ with Last-Modified
  order.php account.php pricing.php movies.php index.php  GET  a small page naming what was asked

Usage: python3 orderhost.py PORT STORAGE_FOLDER
Jobs live in STORAGE_FOLDER/jobs/<jobid>/ (quote.txt, price.xml, the uploaded files,
connectid.txt, checked.txt); the last job id in STORAGE_FOLDER/jobid.txt.
"""

import base64
import email.utils
import html
import os
import secrets
import sys
import threading
import time
import xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import unquote, unquote_plus, urlsplit

CURRENCY = "EUR"

# pcode (DocIDIndex value) -> (product, price, pages)
PRODUCTS = {}
for first, family, pages, base, perpage in (
		(1, "DS", (20, 40, 60, 80), 14.95, 0.50),
		(5, "DM", (20, 40, 60, 80), 19.95, 0.60),
		(9, "DL", (20, 40, 60, 80), 24.95, 0.75),
		(101, "S", (30, 40, 50, 60, 70, 80, 100, 120), 9.95, 0.35),
		(201, "M", (30, 40, 50, 60, 70, 80, 100, 120), 12.95, 0.45),
		(301, "L", (30, 40, 50, 60, 70, 80, 100, 120), 16.95, 0.55)):
	for i, n in enumerate(pages):
		PRODUCTS[first + i] = ("%s%d" % (family, n), base + perpage * n, n)
PRODUCTS[14] = ("WCAL", 19.95, 13)
PRODUCTS[15] = ("DCAL", 14.95, 13)
PRODUCTS[401] = ("PROMO", 4.95, 20)
for first, family, each in ((3001, "PC", 1.25), (4001, "FCP", 2.50), (5001, "FCL", 2.50)):
	for i, n in enumerate((1, 2, 5, 10, 20)):
		PRODUCTS[first + i] = ("%s%02d" % (family, n), each * n, 0)

COVERS = {"leather": 10.00, "linen": 6.00}	# first word of the cover's manifest name
COVERTEXT = 4.95
CORNERS = {"none": 0.00, "roundgold": 3.50, "squaregold": 3.50, "roundsilver": 2.50, "squaresilver": 2.50}
PAPER_PER_PAGE = 0.10
SHIPPING = {"pickup": 0.00, "post": 4.95}


def money(value):
	return "%.2f" % value


class Store:
	def __init__(self, folder):
		self.folder = folder
		self.jobs = os.path.join(folder, "jobs")
		self.lock = threading.Lock()
		os.makedirs(self.jobs, exist_ok=True)
		os.makedirs(os.path.join(folder, "update"), exist_ok=True)

	def job_folder(self, jobid):
		if not jobid.isdigit():
			return None
		path = os.path.join(self.jobs, jobid)
		return path if os.path.isdir(path) else None

	def new_job(self, quote):
		with self.lock:
			counter = os.path.join(self.folder, "jobid.txt")
			jobid = 100000
			if os.path.exists(counter):
				with open(counter) as f:
					jobid = int(f.read().strip())
			jobid += 1
			with open(counter, "w") as f:
				f.write(str(jobid))
		path = os.path.join(self.jobs, str(jobid))
		os.makedirs(path)
		with open(os.path.join(path, "quote.txt"), "w") as f:
			for key, value in quote:
				f.write("%s=%s\n" % (key, value))
		return str(jobid)

	def connect_id(self, folder):
		path = os.path.join(folder, "connectid.txt")
		with self.lock:
			if not os.path.exists(path):
				with open(path, "w") as f:
					f.write(str(100000 + secrets.randbelow(900000)))
			with open(path) as f:
				return f.read().strip()


def parse_fields(text):
	# Form-urlencoded: '+' is a space; the client percent-encodes the base64 xml's '+' '/' '='.
	fields = {}
	for part in text.split("&"):
		if part:
			key, _, value = part.partition("=")
			fields[unquote_plus(key)] = unquote_plus(value)
	return fields


def price_of(fields):
	"""Returns (unit price, options, quote lines) or an error string for the client."""
	pcode = fields.get("pcode", "")
	if not pcode.isdigit():
		return "*no product code"
	if int(pcode) not in PRODUCTS:
		return "-1"
	product, album, pages = PRODUCTS[int(pcode)]
	cover = fields.get("cover", "0")
	coverprice = 0.0
	if cover not in ("", "0"):
		coverprice = COVERS.get(cover.split()[0].lower(), 0.0)
	covertext = COVERTEXT if fields.get("covertext") == "1" else 0.0
	corners = fields.get("corners", "None").lower()
	if corners not in CORNERS:
		return "*unknown corners %s" % fields.get("corners")
	cornerprice = CORNERS[corners]
	paper = PAPER_PER_PAGE * pages if fields.get("paper") == "1" else 0.0
	unit = album + coverprice + covertext + cornerprice + paper
	options = {"album": album, "cover": coverprice, "covertext": covertext, "corners": cornerprice, "paper": paper}
	quote = [("pcode", pcode), ("product", product), ("vendor", fields.get("vendor", "")),
		("subvendor", fields.get("subvendor", "")), ("build", fields.get("build", "")),
		("lang", fields.get("lang", "")), ("cover", cover), ("covertext", fields.get("covertext", "0")),
		("corners", fields.get("corners", "None")), ("paper", fields.get("paper", "0"))]
	quote += [("price_" + key, money(value)) for key, value in options.items()]
	quote.append(("unit", "%s %s" % (CURRENCY, money(unit))))
	return unit, options, quote


def priced_order(root, jobid, unit, options):
	"""The posted order xml with the job id and the prices the client reads back."""
	if root.get("jobid") is not None:
		root.set("jobid", jobid)
	for key, value in options.items():
		root.set(key, money(value))
	root.set("suffix", CURRENCY)
	if root.get("voucher") is not None:
		root.set("voucher", money(0))
	shipping = 0.0
	total = 0.0
	for deliver in root.iter("deliver"):
		quantity = int(deliver.get("quantity", "1"))
		postage = SHIPPING.get(deliver.get("delivery", "post"), SHIPPING["post"])
		deliver.set("cost", money(unit * quantity + postage))
		shipping += postage
		total += unit * quantity + postage
	root.set("shipping", money(shipping))
	root.set("totalsale", money(total))
	return ET.tostring(root, encoding="unicode")


def multipart_file(body, content_type):
	"""Name and content of the one file of the client's multipart body.
	The client ends the body with CRLF--boundary-- CRLF."""
	boundary = content_type.split("boundary=", 1)[1].strip().strip('"').encode("ascii")
	start = body.index(b"--" + boundary + b"\r\n") + len(boundary) + 4
	head_end = body.index(b"\r\n\r\n", start)
	head = body[start:head_end].decode("utf-8")
	end = body.rindex(b"\r\n--" + boundary)
	filename = head.split('filename="', 1)[1].split('"', 1)[0]
	return os.path.basename(filename.replace("\\", "/")), body[head_end + 4:end]


class Handler(BaseHTTPRequestHandler):
	protocol_version = "HTTP/1.1"
	store = None

	def answer(self, text, status=200, content_type="text/plain; charset=us-ascii", headers=()):
		data = text.encode("utf-8") if isinstance(text, str) else text
		self.send_response(status)
		self.send_header("Content-Type", content_type)
		self.send_header("Content-Length", str(len(data)))
		for key, value in headers:
			self.send_header(key, value)
		self.end_headers()
		self.wfile.write(data)

	def body(self):
		return self.rfile.read(int(self.headers.get("Content-Length", "0")))

	def do_GET(self):
		url = urlsplit(self.path)
		path = unquote(url.path).lstrip("/")
		fields = parse_fields(url.query)
		if path.startswith("update/"):
			self.update(path)
		elif path == "get_price.php":
			self.get_price(fields)
		elif path == "check_job.php":
			self.check_job(fields, "album.xml")
		elif path == "check_offline_job.php":
			self.check_job(fields, "document.xml")
		elif path in ("order.php", "account.php", "pricing.php", "movies.php", "index.php"):
			self.page(path, fields)
		else:
			self.answer("*no such page %s" % path, 404)

	def do_POST(self):
		url = urlsplit(self.path)
		path = unquote(url.path).lstrip("/")
		if path == "get_offline_price.php":
			self.xml_price(parse_fields(self.body().decode("ascii")))
		elif path == "image.php":
			self.data(parse_fields(url.query))
		elif path == "log.php":
			self.log(parse_fields(self.body().decode("ascii")))
		else:
			self.body()
			self.answer("*no such page %s" % path, 404)

	def get_price(self, fields):
		priced = price_of(fields)
		if isinstance(priced, str):
			self.answer(priced)
			return
		unit, options, quote = priced
		jobid = "0" if fields.get("display") == "1" else self.store.new_job(quote)
		self.answer("%s|%s %s" % (jobid, CURRENCY, money(unit)))

	def xml_price(self, fields):
		priced = price_of(fields)
		if isinstance(priced, str):
			self.answer(priced)
			return
		unit, options, quote = priced
		try:
			order = ET.fromstring(base64.b64decode(fields.get("xml", "")))
		except (ValueError, ET.ParseError) as e:
			self.answer("*bad order xml (%s)" % e)
			return
		jobid = "0" if fields.get("display") == "1" else self.store.new_job(quote)
		reply = priced_order(order, jobid, unit, options)
		if jobid != "0":
			with open(os.path.join(self.store.jobs, jobid, "price.xml"), "w", encoding="utf-8") as f:
				f.write(reply)
		self.answer("%s|%s %s|%s" % (jobid, CURRENCY, money(unit), base64.b64encode(reply.encode("utf-8")).decode("ascii")))

	def data(self, fields):
		body = self.body()
		folder = self.store.job_folder(fields.get("jobid", ""))
		if folder is None:
			self.answer("*unknown job %s" % fields.get("jobid", ""))
			return
		try:
			name, content = multipart_file(body, self.headers.get("Content-Type", ""))
		except (ValueError, IndexError):
			self.answer("*bad upload")
			return
		with open(os.path.join(folder, name), "wb") as f:
			f.write(content)
		self.answer(str(len(content)))

	def check_job(self, fields, album):
		jobid = fields.get("jobid", "")
		folder = self.store.job_folder(jobid)
		if folder is None:
			self.answer("-1")
		elif not os.path.exists(os.path.join(folder, "%s-%s" % (jobid, album))):
			self.answer("*%s-%s not received" % (jobid, album))
		else:
			with open(os.path.join(folder, "checked.txt"), "a") as f:
				f.write("%s email=%s lang=%s GUID=%s store=%s\n" % (time.strftime("%Y-%m-%d %H:%M:%S"),
					fields.get("email", ""), fields.get("lang", ""), fields.get("GUID", ""), fields.get("store", "")))
			self.answer(self.store.connect_id(folder))

	def log(self, fields):
		with self.store.lock, open(os.path.join(self.store.folder, "log.txt"), "a") as f:
			f.write("%s GUID=%s vendor=%s msg=%s\n" % (time.strftime("%Y-%m-%d %H:%M:%S"),
				fields.get("GUID", ""), fields.get("vendor", ""), fields.get("msg", "")))
		self.answer("1")

	def update(self, path):
		root = os.path.realpath(os.path.join(self.store.folder, "update"))
		file = os.path.realpath(os.path.join(self.store.folder, path))
		if not file.startswith(root + os.sep) or not os.path.isfile(file):
			self.answer("*no update %s" % path, 404)
			return
		with open(file, "rb") as f:
			data = f.read()
		modified = email.utils.formatdate(os.path.getmtime(file), usegmt=True)
		self.answer(data, content_type="application/octet-stream", headers=[("Last-Modified", modified)])

	def page(self, path, fields):
		rows = "".join("<tr><td>%s</td><td>%s</td></tr>" % (html.escape(k), html.escape(v)) for k, v in fields.items())
		job = ""
		folder = self.store.job_folder(fields.get("oid", ""))
		if path == "order.php" and folder is not None:
			files = sorted(f for f in os.listdir(folder) if f not in ("quote.txt", "connectid.txt", "checked.txt", "price.xml"))
			with open(os.path.join(folder, "quote.txt")) as f:
				quote = dict(line.rstrip("\n").split("=", 1) for line in f)
			known = os.path.exists(os.path.join(folder, "connectid.txt"))
			valid = known and self.store.connect_id(folder) == fields.get("pw", "")
			job = "<p>Job %s: %s, %s, %s</p><p>Files: %s</p>" % (html.escape(fields["oid"]), html.escape(quote["product"]),
				html.escape(quote["unit"]), "password accepted" if valid else "password not accepted", html.escape(", ".join(files)))
		self.answer("<html><head><title>%s</title></head><body><h1>%s</h1><table>%s</table>%s</body></html>\n"
			% (path, path, rows, job), content_type="text/html; charset=utf-8")


def main():
	if len(sys.argv) != 3:
		sys.exit("usage: orderhost.py PORT STORAGE_FOLDER")
	Handler.store = Store(sys.argv[2])
	server = ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Handler)
	server.serve_forever()


if __name__ == "__main__":
	main()
